/*
 * Extends the shared DC contract for an IPfrReportDCDescriptor built from bunches plus
 * attachments. The four factories differ only in how content arrives: as file names alone, as raw
 * bytes, or as Base64 strings. Checking yields a collection of jobs per DC instead of a single
 * job.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Pfr;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices
{
    [ComVisible(false)]
    public interface IPfrDCService : IDCServiceBase
    {
        /// <summary>
        /// Bunch contents come as bytes, but attachments are given only by file name.
        /// </summary>
        [NotNull]
        IPfrReportDCDescriptor CreateDC([NotNull] IEnumerable<byte[]> bunchesContents,
                                        [NotNull] IEnumerable<string> bunchesFileNames,
                                        [NotNull] IEnumerable<string> attachmentsFileNames);

        [NotNull]
        IPfrReportDCDescriptor CreateDCFromContents([NotNull] IEnumerable<byte[]> bunchesContents,
                                                    [NotNull] IEnumerable<string> bunchesFileNames,
                                                    [NotNull] IEnumerable<byte[]> attachmentsContents,
                                                    [NotNull] IEnumerable<string> attachmentsFileNames);

        /// <summary>
        /// Contents arrive as Base64 text, and contentCompressed is one flag covering every item
        /// rather than one flag per item.
        /// </summary>
        [NotNull]
        IPfrReportDCDescriptor CreateDCFromBase64Contents([NotNull] IEnumerable<string> bunchesContents,
                                                          [NotNull] IEnumerable<string> bunchesFileNames,
                                                          [NotNull] IEnumerable<string> attachmentsContents,
                                                          [NotNull] IEnumerable<string> attachmentsFileNames,
                                                          bool contentCompressed);

        [NotNull]
        IPfrReportDCDescriptor CreateDCFromFiles([NotNull] IEnumerable<string> bunchesFileNames, [NotNull] IEnumerable<string> attachmentsFileNames);

        bool CanCheck([NotNull] string id);

        /// <summary>
        /// Returns a collection, where the other DC services' CreateCheckJob returns a single job.
        /// </summary>
        [NotNull]
        ICollection<IJobDescriptor> CreateCheckJobs([NotNull] string id);
    }
}
