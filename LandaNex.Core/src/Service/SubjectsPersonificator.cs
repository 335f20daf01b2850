/*
 * Updates account-specific details for a batch of subjects by sending each one to the
 * IPersonificationService overload for its runtime type. Subjects are handled in sequence. An
 * unrecognized subject throws, and the subjects before it have already been updated.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.Sfr;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    public class SubjectsPersonificator : ISubjectPersonificator
    {
        public SubjectsPersonificator(IPersonificationService personificationService)
        {
            this.personificationService = personificationService;
        }

        public void UpdateDetails(IAccount account, IEnumerable<ISubject> subjects)
        {
            foreach (var subject in subjects)
            {
                // The order of checks matters: Organization, then PFRInspection, then an
                // Inspection whose IsFss is true, then SfrInspection. An Inspection that is not
                // FSS goes on to the SfrInspection test and otherwise reaches the throw.
                if (subject is Organization)
                    personificationService.UpdateDetails(account, (Organization)subject);
                else if (subject is PFRInspection)
                    personificationService.UpdateDetails(account, (PFRInspection)subject);
                else if (IsFssInspection(subject))
                    personificationService.UpdateDetails(account, (Inspection)subject);
                else if (subject is SfrInspection)
                    personificationService.UpdateDetails(account, (SfrInspection)subject);
                else
                    throw new ApplicationException("Неизвестный тип субъекта: " + subject.SubjectType.ToUIFriendly());
            }
        }

        /// <summary>
        /// Returns true only for a non-null Inspection whose IsFss returns true; any other subject
        /// gives false.
        /// </summary>
        private static bool IsFssInspection(ISubject subject)
        {
            var inspection = subject as Inspection;
            return inspection != null && inspection.IsFss();
        }

        private readonly IPersonificationService personificationService;
    }
}
