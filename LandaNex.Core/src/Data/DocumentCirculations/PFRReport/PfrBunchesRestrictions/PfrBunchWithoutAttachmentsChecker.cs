/*
 * Reports one error for each bunch whose type is in the configured set, but only when the
 * attachment list is non-empty. A null or empty attachment list, or an empty type set, yields an
 * empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions
{
    public class PfrBunchWithoutAttachmentsChecker : IPfrBunchesRestrictionChecker
    {
        private readonly PfrBunchType[] bunchTypes;

        public PfrBunchWithoutAttachmentsChecker([NotNull] params PfrBunchType[] bunchTypes)
        {
            this.bunchTypes = bunchTypes ?? throw new ArgumentNullException(nameof(bunchTypes));
        }

        public IList<Problem> CheckBunches(IList<IPfrBunchDescriptor> bunches, IList<IFileDocumentProxy> attachments)
        {
            var problems = new List<Problem>();
            foreach (var bunch in bunches)
            {
                if (!bunchTypes.Contains(bunch.PfrBunchType))
                    continue;
                // The attachment test does not depend on the bunch, so with attachments present
                // every matching bunch gets its own error.
                if (attachments == null || attachments.Count <= 0)
                    continue;

                problems.Add(new Problem("Пачку \"" + bunch.FormName + "\" невозможно добавить с приложением", ProblemType.Error, bunch));
            }
            return problems;
        }
    }
}
