using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions
{
    /// <summary>
    /// Проверяет, что все пачки - корректирующие или все не корректирующие.
    /// </summary>
    public interface IPfrBunchesRestrictionChecker
    {
        /// <summary>
        /// Null may be returned when there are no problems to report.
        /// </summary>
        [CanBeNull]
        IList<Problem> CheckBunches([NotNull] IList<IPfrBunchDescriptor> bunches, [CanBeNull] IList<IFileDocumentProxy> attachments = null);
    }
}
