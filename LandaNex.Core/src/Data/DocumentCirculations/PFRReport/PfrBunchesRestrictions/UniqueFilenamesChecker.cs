/*
 * Warns when two bunches share a file name, comparing FormatFileName values case-insensitively
 * through their lower-invariant forms.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions
{
    public class UniqueFilenamesChecker : IPfrBunchesRestrictionChecker
    {
        public IList<Problem> CheckBunches(IList<IPfrBunchDescriptor> bunches, IList<IFileDocumentProxy> attachments = null)
        {
            if (bunches == null)
                throw new System.ArgumentNullException("bunches");
            // E.g. "A.xml" and "a.XML" count as duplicates. A null FormatFileName makes the lambda
            // throw NullReferenceException.
            if (!bunches.AllHasDiffrentValue(bunch => bunch.FormatFileName.ToLowerInvariant()))
                return new[] {Problem.CreateWarning(NotUniqueFilenames)};
            return null;
        }

        private const string NotUniqueFilenames = "Имена, указанные внутри пачек, должны различаться";
    }
}
