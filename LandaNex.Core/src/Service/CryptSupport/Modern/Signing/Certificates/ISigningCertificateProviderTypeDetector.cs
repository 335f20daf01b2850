/*
 * Determines the Type of signing certificate provider for a document circulation and returns it as
 * a non-null Type.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Certificates
{
    using TelnoVik.GARLENOR.LandaNex.Core.Data;

    public interface ISigningCertificateProviderTypeDetector
    {
        [NotNull]
        Type DetectFor([NotNull] IDC dc);
    }
}
