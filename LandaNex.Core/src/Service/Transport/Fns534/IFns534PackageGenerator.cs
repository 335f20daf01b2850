/*
 * Builds a format-4 Package for a report docflow container, using one certificate for signing and
 * drawing encryption certificates from a provider; all arguments and the result are non-null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534
{
    public interface IFns534PackageGenerator
    {
        [NotNull]
        Package CreateReportPackage(
            [NotNull] IFns534ReportDC reportDC,
            [NotNull] Certificate certificateForSigning,
            [NotNull] ICertificatesProvider encryptionCertificatesProvider);
    }
}
