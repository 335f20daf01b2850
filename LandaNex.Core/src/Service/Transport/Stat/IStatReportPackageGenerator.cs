/*
 * Builds an ExternPackage for a Stat report container from a signing certificate and a certificate
 * provider; only the container is annotated non-null.
 */
using JetBrains.Annotations;

using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Stat
{
    public interface IStatReportPackageGenerator
    {
        ExternPackage CreateReportPackage(
            [NotNull] IStatReportDC reportDC, 
            Certificate certForSign,
            ICertificatesProvider certificateProvider);
    }
}
