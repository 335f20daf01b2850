/*
 * Builds a non-null ExternPackage for a report docflow container from a certificate for signing
 * and an array of certificates for encryption; all arguments are non-null.
 */
using JetBrains.Annotations;

using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base
{
    public interface IFns534ExternPackageGenerator
    {
        [NotNull]
        ExternPackage CreateExternPackage(
            [NotNull] IFns534ReportDC dc,
            [NotNull] Certificate certificateForSigning,
            [NotNull] Certificate[] certificatesForEncryption);
    }
}
