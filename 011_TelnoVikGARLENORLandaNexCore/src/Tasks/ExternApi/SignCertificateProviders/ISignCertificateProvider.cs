using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders
{
    /// <summary>
    /// Never returns null.
    /// </summary>
    public interface ISignCertificateProvider<TDC> where TDC : IDC
    {
        [NotNull]
        Certificate GetCertificate([NotNull] IAccount account, [NotNull] TDC dc);
    }
}
