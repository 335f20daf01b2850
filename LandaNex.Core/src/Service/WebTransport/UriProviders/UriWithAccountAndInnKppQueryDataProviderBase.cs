/*
 * Base for providers that build a URI from a template holding account data plus {inn} and {kpp}
 * placeholders. The template for the account comes from the base class. Its account placeholders
 * are filled first, and then inn and kpp are filled from the given provider.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.UriProviders
{
    public abstract class UriWithAccountAndInnKppQueryDataProviderBase : UriProviderBase, IUriWithAccountAndInnKppQueryDataProvider
    {
        protected UriWithAccountAndInnKppQueryDataProviderBase([NotNull] IKEServiceRootDescriptionRetriever keHttpServiceDescriptionRetriever,
                                                               [NotNull] string linkRelation,
                                                               [NotNull] string defaultUrlTemplate)
            : base(keHttpServiceDescriptionRetriever, linkRelation, defaultUrlTemplate)
        {
        }

        public Uri GetUri(IServerAccount account, IInnKppProvider innKppProvider)
        {
            // Both arguments are required; a null account or provider throws ArgumentNullException
            // before any template is read.
            if(account == null)
                throw new ArgumentNullException("account");
            if(innKppProvider == null)
                throw new ArgumentNullException("innKppProvider");

            string urlTemplate = GetUrlTemplate(account);
            // For example, inn 123 and kpp 456 turn "?inn={inn}&kpp={kpp}" into
            // "?inn=123&kpp=456".
            string urlStr = Template.Fill(FillWithAccountData(urlTemplate, account))
                .With("inn", innKppProvider.Inn)
                .With("kpp", innKppProvider.Kpp)
                .Result;
            // The Uri constructor throws UriFormatException if the filled string is not a valid
            // absolute URI.
            return new Uri(urlStr);
        }
    }
}
