/*
 * Finds or creates the SFR inspection for an organization's UPFR code through the SFR subject
 * manager.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.Sfr;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Sfr
{
    public class SfrInspectionSearcher : ISfrInspectionSearcher
    {
        public SfrInspectionSearcher([NotNull] ISfrSubjectManager sfrSubjectManager)
        {
            this.sfrSubjectManager = sfrSubjectManager ?? throw new ArgumentNullException(nameof(sfrSubjectManager));
        }

        /// <summary>
        /// Accepts any IOrganization and reads only its UpfrCode.
        /// </summary>
        public SfrInspection FindFor(IOrganization organization)
        {
            if (organization == null)
                throw new ArgumentNullException(nameof(organization));
            var upfrCode = organization.UpfrCode;
            // A null, empty or whitespace code returns null without calling the subject manager.
            if (string.IsNullOrWhiteSpace(upfrCode))
                return null;
            return sfrSubjectManager.FindOrCreateSfrInspection(upfrCode);
        }

        private readonly ISfrSubjectManager sfrSubjectManager;
    }
}
