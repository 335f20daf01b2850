/*
 * Assembles a reporting HTTP sender from three injected collaborators. Each Create call gets a new
 * connector from the connector factory. It also gets a new JSON serializer configured with the
 * settings the settings factory returns for the Rich service. The single request-parameter creator
 * is shared by every sender built.
 */
using System;
using JetBrains.Annotations;
using KE.API.Tools.Json;
using Reporting.Api.Client.Http;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting
{
    public class ReportingApiHttpSenderFactory : IReportingApiHttpSenderFactory
    {
        private readonly IReportingHttpConnectorFactory httpConnectorFactory;
        private readonly IReportingApiHttpRequestParamsCreator requestParamsCreator;
        private readonly IJsonSerializerSettingsFactory jsonSerializerSettingsFactory;

        public ReportingApiHttpSenderFactory(
            [NotNull] IReportingHttpConnectorFactory httpConnectorFactory,
            [NotNull] IReportingApiHttpRequestParamsCreator requestParamsCreator,
            [NotNull] IJsonSerializerSettingsFactory jsonSerializerSettingsFactory)
        {
            this.httpConnectorFactory = httpConnectorFactory ?? throw new ArgumentNullException(nameof(httpConnectorFactory));
            this.requestParamsCreator = requestParamsCreator ?? throw new ArgumentNullException(nameof(requestParamsCreator));
            this.jsonSerializerSettingsFactory = jsonSerializerSettingsFactory ?? throw new ArgumentNullException(nameof(jsonSerializerSettingsFactory));
        }

        /// <summary>
        /// Each sender receives the connector returned by its own factory call, so repeated Create
        /// calls ask the connector factory again each time.
        /// </summary>
        public IHttpSender Create()
        {
            return new ReportingApiHttpSender(
                httpConnectorFactory.Create(),
                requestParamsCreator,
                new JsonSerializerWrapper(jsonSerializerSettingsFactory.CreateFor(ServiceName.Rich)));
        }
    }
}
