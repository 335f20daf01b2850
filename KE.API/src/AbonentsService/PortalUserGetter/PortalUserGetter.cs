/*
 * Fetches the portal user id from a fixed URI. RequestPortalUserId sends the request through the
 * connector, accepts only status 200, and reads Id from the JSON body. Get wraps every failure in
 * an ApplicationException whose inner exception holds the cause.
 */
using System;

using KE.API.Tools.Http;

using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace KE.API.AbonentsService.PortalUserGetter
{
    public class PortalUserGetter : IPortalUserGetter
    {
        public PortalUserGetter(IHttpConnectorBase connectorBase, IJsonSerializerWrapper jsonSerializerWrapper, Uri uri)
        {
            if (connectorBase == null)
                throw new ArgumentNullException("connectorBase");
            if (jsonSerializerWrapper == null)
                throw new ArgumentNullException("jsonSerializerWrapper");
            if (uri == null)
                throw new ArgumentNullException("uri");
            this.connectorBase = connectorBase;
            this.jsonSerializerWrapper = jsonSerializerWrapper;
            this.uri = uri;
        }

        public Guid Get()
        {
            try
            {
                return RequestPortalUserId();
            }
            catch(Exception e)
            {
                // A non-200 status arrives here already as an ApplicationException, so it ends up
                // nested one level inside the outer one.
                throw new ApplicationException("Не смогли получить PortalUserId.", e);
            }
        }

        private Guid RequestPortalUserId()
        {
            var response = connectorBase.Invoke(uri, null, null);
            // HttpStatusCode.OK converts to 200; any other code, redirects included, is treated as
            // a failure.
            if(response.ResponseStatusCode != Convert.ToInt32(System.Net.HttpStatusCode.OK))
            {
                throw new ApplicationException(string.Format("Не смогли получить PortalUserId. ResponseStatusCode = {0}.", response.ResponseStatusCode));
            }
            var user = jsonSerializerWrapper.Deserialize<User>(response.Data);
            return user.Id;
        }

        private readonly IHttpConnectorBase connectorBase;
        private readonly IJsonSerializerWrapper jsonSerializerWrapper;
        private readonly Uri uri;
    }
}
