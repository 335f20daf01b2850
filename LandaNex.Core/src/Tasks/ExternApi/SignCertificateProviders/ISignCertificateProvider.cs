/*
 * Declares a generic signing-certificate lookup; the IDC constraint ties each implementation to
 * one container type.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders
{
    /// <summary>
    /// Never returns null.
    /// </summary>
    public interface ISignCertificateProvider<TDC> where TDC : IDC
    {
        /// <summary>
        /// The result and both arguments are annotated NotNull.
        /// </summary>
        [NotNull]
        Certificate GetCertificate([NotNull] IAccount account, [NotNull] TDC dc);
    }
}
