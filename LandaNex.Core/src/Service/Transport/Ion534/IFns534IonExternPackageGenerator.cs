/*
 * Builds an ExternPackage for an Ion docflow container from one certificate for signing and a
 * collection of certificates for encryption, all required non-null.
 */
using System.Collections.Generic;

using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Ion534
{
    public interface IFns534IonExternPackageGenerator
    {
        ExternPackage CreatePackage(
            [NotNull] IFnsIonDC dc,
            [NotNull] Certificate certificateForSigning,
            [NotNull] ICollection<Certificate> certificatesForEncryption);
    }
}
