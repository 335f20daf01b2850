/*
 * Declares two ways to fetch one circulation's signing certificate, returning the same role in two
 * certificate types; both are annotated never to return null.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Certificates
{
    using TelnoVik.GARLENOR.LandaNex.Core.Data;

    /// <summary>
    /// Provides the signing certificate for a document circulation.
    /// </summary>
    public interface ISigningCertificateProvider
    {
        /// <summary>
        /// Obsolete twin of GetCertificate that returns the older Cryptography.Certificate type.
        /// </summary>
        [NotNull]
        [Obsolete("Use GetCertificate")]
        Cryptography.Certificate GetCryptographyCertificate([NotNull] IDC dc);

        /// <summary>
        /// Preferred member.
        /// </summary>
        [NotNull]
        ICertificate GetCertificate([NotNull] IDC dc);
    }
}
