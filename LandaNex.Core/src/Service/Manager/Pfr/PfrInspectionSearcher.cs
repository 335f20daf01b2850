/*
 * Finds or creates the PFR inspection matching an organization's UPFR code through the subject
 * manager.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Pfr
{
    public class PfrInspectionSearcher : IPfrInspectionSearcher
    {
        public PfrInspectionSearcher([NotNull] IPFRSubjectManager pfrSubjectManager)
        {
            this.pfrSubjectManager = pfrSubjectManager ?? throw new ArgumentNullException(nameof(pfrSubjectManager));
        }

        public PFRInspection FindFor(IPFROrganization pfrOrganization)
        {
            if (pfrOrganization == null)
                throw new ArgumentNullException(nameof(pfrOrganization));
            var upfrCode = pfrOrganization.UpfrCode;
            // A null, empty or whitespace code yields null instead of an inspection, and the
            // subject manager is not called; PfrSubjectsAssigner passes that null on to
            // AssignSubjects.
            if (string.IsNullOrWhiteSpace(upfrCode))
                return null;
            return pfrSubjectManager.FindOrCreatePfrInspection(upfrCode);
        }

        private readonly IPFRSubjectManager pfrSubjectManager;
    }
}
