/*
 * Gets the account's certificates for a given usage with one GET through the proxy. The usage goes
 * into the query string.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.ServiceDescriptions;
using Kontur.LandaNex.Api.Client.V1.Common.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Certificates
{
    /// <summary>
    /// The certificates of the account's users and groups.
    /// </summary>
    public class CertificatesClient : ApiClientBase, ICertificatesClient
    {
        public CertificatesClient([NotNull] string versionRelation, [NotNull] IServiceDescriptionUriGetter uriGetter, [NotNull] IApiClientProxy clientProxy)
            : base(versionRelation, uriGetter, clientProxy)
        {
        }

        [NotNull]
        public EncryptionCertificatesDto GetCertificates([NotNull] IAccountKey accountKey, [NotNull] string usage)
        {
            if(accountKey == null)
                throw new ArgumentNullException(nameof(accountKey));
            if(usage == null)
                throw new ArgumentNullException(nameof(usage));
            // The usage is passed as given: for example, "Encrypt" gives
            // accounts/{accountKey}/certificates?usage=Encrypt. It is checked for null above,
            // since a null query value would be left out instead of sent.
            return ClientProxy.Get<EncryptionCertificatesDto>(WithQuery(Route("accounts", accountKey, "certificates"), ("usage", usage)));
        }
    }
}
