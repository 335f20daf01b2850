using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.UriProviders
{
    /// <summary>
    /// Adds filling of account data into the resolved template.
    /// </summary>
    [Obsolete("Удалить в задаче https://tracker.example/issue/LandaNex-7001")]
    public abstract class UriWithAccountQueryDataProviderBase : UriProviderBase, IUriWithAccountQueryDataProvider
    {
        protected UriWithAccountQueryDataProviderBase([NotNull] IKEServiceRootDescriptionRetriever keHttpServiceDescriptionRetriever, [NotNull] string linkRelation,
                                                      [NotNull] string defaultUrlTemplate)
            : base(keHttpServiceDescriptionRetriever, linkRelation, defaultUrlTemplate)
        {
        }

        /// <summary>
        /// Needs a non-null account; the certificate must also be set because FillWithAccountData
        /// reads its thumbprint.
        /// </summary>
        public Uri GetUri(IServerAccount account)
        {
            if(account == null)
                throw new ArgumentNullException("account");
            string urlTemplate = GetUrlTemplate(account);
            return new Uri(FillWithAccountData(urlTemplate, account));
        }
    }
}
