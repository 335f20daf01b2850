/*
 * Fetches the access-right names a user has for one organization and gfv over HTTP.
 * GetAccessRights fills the configured URI template with the ids and the gfv, sends a request
 * built from JSON request parameters through the injected connector, and deserializes the response
 * body as an AccessRightsForGfv. Only that object's AccessRights array reaches the caller.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;
using TelnoVik.GARLENOR.LandaNex.Tools;

using KE.API.Tools.Http;

namespace KE.API.AccessRights
{
    public class AccessRightsHttpService : IAccessRightsHttpService
    {
        private readonly IHttpConnectorBase httpConnector;
        private readonly string accessRightsUriTemplate;
        private readonly IJsonSerializerWrapper jsonSerializerWrapper;

        /// <summary>
        /// All three dependencies are checked once here, so the methods below use them without null
        /// checks; the template must also be non-empty.
        /// </summary>
        public AccessRightsHttpService(IHttpConnectorBase httpConnector, string accessRightsUriTemplate, IJsonSerializerWrapper jsonSerializerWrapper)
        {
            if (httpConnector == null)
            {
                throw new ArgumentNullException(nameof(httpConnector));
            }

            if (string.IsNullOrEmpty(accessRightsUriTemplate))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(accessRightsUriTemplate));
            }

            if (jsonSerializerWrapper == null)
            {
                throw new ArgumentNullException(nameof(jsonSerializerWrapper));
            }

            this.httpConnector = httpConnector;
            this.accessRightsUriTemplate = accessRightsUriTemplate;
            this.jsonSerializerWrapper = jsonSerializerWrapper;
        }

        public string[] GetAccessRights(Guid abonentId, Guid userId, Guid organizationId, int gfv)
        {
            // The placeholders abonId, userId, orgId and gfv are filled from the arguments; the
            // gfv is written in its default decimal form, so 42 becomes "42".
            var accessRightsUri
                = Template.Fill(accessRightsUriTemplate)
                          .With("abonId", abonentId.ToNumericString())
                          .With("userId", userId.ToNumericString())
                          .With("orgId", organizationId.ToNumericString())
                          .With("gfv", gfv.ToString())
                          .Result;

            // A response with no access-rights array yields an empty array instead of null, so
            // callers can iterate the result directly. The Uri constructor throws if the filled
            // template is not an absolute URI.
            return GetAccessRights<AccessRightsForGfv>(new Uri(accessRightsUri)).AccessRights ?? new string[0];
        }

        /// <summary>
        /// Makes one call through the connector for the URI and deserializes the returned data as
        /// T. Exceptions from the call or from deserialization are not caught here.
        /// </summary>
        private T GetAccessRights<T>(Uri uri)
        {
            var httpConnectorInvoker = new HttpConnectorInvoker(httpConnector, uri);
            var data = httpConnectorInvoker.Invoke(CreateHttpRequestParams(), null);
            return jsonSerializerWrapper.Deserialize<T>(data.Data);
        }

        private IHttpRequestParams CreateHttpRequestParams()
        {
            return HttpRequestParams.GetJsonHttpParams();
        }
    }
}
