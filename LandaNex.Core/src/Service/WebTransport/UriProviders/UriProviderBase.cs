/*
 * Base for providers that resolve a service address from the server's root service description. A
 * subclass supplies a link relation and a default URL template. GetUrlTemplate asks the
 * description retriever for the account's description and takes the matching link's href, falling
 * back to the default when no link is found or the lookup fails. FillWithAccountData then replaces
 * named placeholders in a template with account data.
 */
using System;
using JetBrains.Annotations;
using KE.API.Tools.Http.Xml;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.UriProviders
{
    [Obsolete("Выпилить в задаче https://tracker.example/issue/LandaNex-6615")]
    public abstract class UriProviderBase
    {
        protected UriProviderBase([NotNull] IKEServiceRootDescriptionRetriever keHttpServiceDescriptionRetriever, [NotNull] string linkRelation, [NotNull] string defaultUrlTemplate)
        {
            if(keHttpServiceDescriptionRetriever == null)
                throw new ArgumentNullException("keHttpServiceDescriptionRetriever");
            if(linkRelation == null)
                throw new ArgumentNullException("linkRelation");
            if(defaultUrlTemplate == null)
                throw new ArgumentNullException("defaultUrlTemplate");

            this.keHttpServiceDescriptionRetriever = keHttpServiceDescriptionRetriever;
            this.linkRelation = linkRelation;
            this.defaultUrlTemplate = defaultUrlTemplate;
        }

        protected string GetUrlTemplate(IServerAccount account)
        {
            Link refreshLinkFromNetwork = TryRequestLink(account);
            if(refreshLinkFromNetwork == null)
                return defaultUrlTemplate;

            return refreshLinkFromNetwork.HRef;
        }

        protected string FillWithAccountData(string urlTemplate, IServerAccount account)
        {
            // Replaces {serverName}, {portalId}, {abonId}, {userId} and {thumbprint}. All five
            // values are computed before filling, including the certificate thumbprint, whatever
            // the template contains.
            var queryContentTemplate = Template.Fill(urlTemplate)
                                               .With("serverName", account.ServerName)
                                               .With("portalId", account.PortalUserId.ToNumericString())
                                               .With("abonId", account.AbonentId.ToNumericString())
                                               .With("userId", account.UserId.ToNumericString())
                                               .With("thumbprint", account.Certificate.GetThumbprint());
            return queryContentTemplate.Result;
        }

        private Link TryRequestLink(IServerAccount account)
        {
            try
            {
                var xmlServiceDescription = keHttpServiceDescriptionRetriever.Get(account, invalidate: false);
                // A strict match on the relation is tried first, then a non-strict one.
                return xmlServiceDescription.FindLink(linkRelation) ??
                       xmlServiceDescription.FindLink(linkRelation, strict: false);
            }
            catch(Exception exception)
            {
                // Any failure, including one in the retriever, is logged and treated as no link,
                // so callers get the default template instead of an exception.
                log.Error("Ошибка при попытке запросить ссылку на сервис с rel='" + linkRelation + "'", exception);
                return null;
            }
        }

        private readonly IKEServiceRootDescriptionRetriever keHttpServiceDescriptionRetriever;
        private readonly string linkRelation;
        private readonly string defaultUrlTemplate;

        private static readonly ILog log = LogManager.GetLogger("");
    }
}
