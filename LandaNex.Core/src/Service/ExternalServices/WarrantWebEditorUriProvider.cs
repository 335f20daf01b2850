using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.ExternalServices
{
    public class WarrantWebEditorUriProvider : IWarrantWebEditorUriProvider
    {
        public WarrantWebEditorUriProvider([NotNull] IExternalServiceUriProviderHolder externalServiceUriProviderHolder)
        {
            this.externalServiceUriProviderHolder = externalServiceUriProviderHolder ?? throw new ArgumentNullException(nameof(externalServiceUriProviderHolder));
        }

        /// <summary>
        /// Picks the provider for the account's own server, then fills the template with the
        /// organisation's INN, KPP and the thumbprint of the account's certificate.
        /// </summary>
        public Uri GetFor(IServerAccount account, IInnKppProvider innKppProvider)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            if(innKppProvider == null)
                throw new ArgumentNullException(nameof(innKppProvider));
            var provider = externalServiceUriProviderHolder.GetOrCreate(account.ServerName);
            // Throws NullReferenceException if the server returns no template address.
            string uriTemplate = provider.WarrantWebEditorUriTemplate
                                         .ToString();
            return GetUri(uriTemplate, account, innKppProvider);
        }

        private Uri GetUri(string uriTemplate, IServerAccount account, IInnKppProvider innKppProvider)
        {
            // Template placeholders are filled by name. The result has every "&amp;" turned back
            // into "&" so query parameters in the template separate properly; a value that itself
            // contains "&amp;" is changed as well.
            return new Uri(
                Template
                    .Fill(uriTemplate)
                    .With("inn", innKppProvider.Inn)
                    .With("kpp", innKppProvider.Kpp)
                    .With("thumbprint", new Certificate(account.Certificate).Thumbprint)
                    .Result
                    // need for Template Parameters (in API) 
                    .Replace("&amp;", "&"));
        }

        private readonly IExternalServiceUriProviderHolder externalServiceUriProviderHolder;
    }
}
