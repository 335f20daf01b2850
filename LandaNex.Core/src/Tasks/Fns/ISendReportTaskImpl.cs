/*
 * Declares one operation that takes an Fns534 report container, an account and administrator
 * certificates, and returns an IFnsReportDC, a different container type from the one passed in.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    /// <summary>
    /// Sends a report using administrator certificates.
    /// </summary>
    public interface ISendReportTaskImpl
    {
        /// <summary>
        /// Only the parameters are annotated NotNull, so the returned container may be null.
        /// </summary>
        IFnsReportDC Execute([NotNull] IFns534ReportDC dc, [NotNull] IAccount account, [NotNull] Certificate[] adminCertificates);
    }
}
