/*
 * Finds which server an abonent's user should be sent to by asking an HTTP service, and falls back
 * to a server name the caller supplies. Get fills the configured URI template with the abonent and
 * user ids. RequestActualHost sends the request and reads Host from the JSON body. Get turns any
 * failure along that path into a logged error plus the fallback value. The connector, serializer
 * and template are fixed at construction and shared by every call.
 */
using System;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;

using KE.API.Tools.Http;

namespace KE.API.AbonentsService.ActualAbonentHost
{
    public class ActualAbonentHostGetter : IActualAbonentHostGetter
    {
        public ActualAbonentHostGetter(IHttpConnectorBase connectorBase,
            IJsonSerializerWrapper jsonSerializerWrapper,
            string serviceUriTemplate)
        {
            if (connectorBase == null)
                throw new ArgumentNullException("connectorBase");
            if (jsonSerializerWrapper == null)
                throw new ArgumentNullException("jsonSerializerWrapper");
            if (serviceUriTemplate == null)
                throw new ArgumentNullException("serviceUriTemplate");
            this.connectorBase = connectorBase;
            this.jsonSerializerWrapper = jsonSerializerWrapper;
            this.serviceUriTemplate = serviceUriTemplate;
        }

        public string Get(Guid abonentId, Guid userId, string defaultServerName)
        {
            // The template's abonId and userId placeholders receive the Guids as rendered by
            // ToNumericString.
            var uri = Template.Fill(serviceUriTemplate)
                .With("abonId", abonentId.ToNumericString())
                .With("userId", userId.ToNumericString())
                .Result;

            try
            {
                // Any exception from URI parsing, the request, deserialization or reading Host is
                // caught below. A Host that comes back null is returned as null; it is not
                // replaced by the fallback.
                return RequestActualHost(uri);
            }
            catch (Exception e)
            {
                log.Error(string.Format("Ошибка при запросе актуального сервера пользователя с u@a='{0}@{1}'. Возвращаем введенное значение: '{2}'", userId, abonentId, defaultServerName), e);
                return defaultServerName;
            }
        }

        private string RequestActualHost(string uri)
        {
            var result = connectorBase.Invoke(new Uri(uri), null, null);
            var actualAbonentHost = jsonSerializerWrapper.Deserialize<ActualAbonentHost>(result.Data);
            return actualAbonentHost.Host;
        }

        private readonly IHttpConnectorBase connectorBase;
        private readonly IJsonSerializerWrapper jsonSerializerWrapper;
        private readonly string serviceUriTemplate;

        private static readonly ILog log = LogManager.GetLogger("");
    }
}
