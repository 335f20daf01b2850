using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.V1.Common.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Certificates
{
    public interface ICertificatesClient
    {
        /// <summary>
        /// GET {v1}/accounts/{accountKey}/certificates?usage=Encrypt: the certificates of the account for the usage.
        /// </summary>
        [NotNull]
        EncryptionCertificatesDto GetCertificates([NotNull] IAccountKey accountKey, [NotNull] string usage);
    }
}
