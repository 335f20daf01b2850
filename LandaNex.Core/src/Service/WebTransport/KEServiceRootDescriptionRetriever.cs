/*
 * Fetches the root service description for an account's server as XML. The request goes through
 * one connector, with no authentication, that is created once at construction and reused for every
 * call. The URI is built from the account's server name.
 */
using KE.API.KEService;
using KE.API.Tools.Http;
using KE.API.Tools.Http.Xml;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport
{
    public class KEServiceRootDescriptionRetriever : IKEServiceRootDescriptionRetriever
    {
        public KEServiceRootDescriptionRetriever(IKEServiceUrl keServiceUrl, IEmptyAuthenticationHttpConnectorFactory httpConnectorFactory)
        {
            this.keServiceUrl = keServiceUrl;
            xmlServiceDescriptionRetriever = new XmlServiceDescriptionRetriever(httpConnectorFactory.Create());
        }

        public KEServiceRootDescription Get(IServerAccount account, bool invalidate = false)
        {
            var uri = keServiceUrl.BuildKEServiceUri(account.ServerName);
            // The third argument is the negation of invalidate, so invalidate set to true passes
            // false there.
            return xmlServiceDescriptionRetriever.Get<KEServiceRootDescription>(uri, null, !invalidate, true);
        }

        private readonly IKEServiceUrl keServiceUrl;
        private readonly IXmlServiceDescriptionRetriever xmlServiceDescriptionRetriever;
    }
}
