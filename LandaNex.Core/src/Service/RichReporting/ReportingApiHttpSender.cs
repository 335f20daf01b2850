/*
 * Implements the reporting client's HTTP sender on top of an HTTP connector. Get and Send check
 * their arguments, and Send serializes the request object to JSON bytes. Both then go through
 * GetResponse, which invokes the connector, deserializes the JSON reply and wraps it in an
 * HttpResult. GetResponse turns every failure into an error result with a fixed error code, so
 * callers must inspect the result rather than catch.
 */
using System;
using System.Collections.Generic;
using System.Net;
using JetBrains.Annotations;
using KE.API.Tools.Http;
using log4net;
using Reporting.Api.Client.Http;
using TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting
{
    public class ReportingApiHttpSender : IHttpSender
    {
        private static readonly ILog logger = LogManager.GetLogger("RichReportingClient");
        /// <summary>
        /// Error code put into every error result this class produces, whatever the failure.
        /// </summary>
        private const string errorCode = "urn:error:richreporting";
        private readonly IHttpConnectorBase httpConnector;
        private readonly IReportingApiHttpRequestParamsCreator requestParamsCreator;
        private readonly IJsonSerializerWrapper jsonSerializer;

        public ReportingApiHttpSender(
            [NotNull] IHttpConnectorBase httpConnector,
            [NotNull] IReportingApiHttpRequestParamsCreator requestParamsCreator,
            [NotNull] IJsonSerializerWrapper jsonSerializer)
        {
            this.httpConnector = httpConnector ?? throw new ArgumentNullException(nameof(httpConnector));
            this.requestParamsCreator = requestParamsCreator ?? throw new ArgumentNullException(nameof(requestParamsCreator));
            this.jsonSerializer = jsonSerializer ?? throw new ArgumentNullException(nameof(jsonSerializer));
        }

        public HttpResult<T> Get<T>([NotNull] Uri uri, [CanBeNull] IEnumerable<IHttpHeader> requiredHeaders, TimeSpan? timeout = default)
            where T : class
        {
            if (uri is null) throw new ArgumentNullException(nameof(uri));
            // Passes a null request body, unlike Send.
            return GetResponse<T>(uri, null, requiredHeaders);
        }

        public HttpResult<TResponse> Send<TRequest, TResponse>(
            [NotNull] Uri uri,
            [NotNull] TRequest requestObject,
            [CanBeNull] IEnumerable<IHttpHeader> requiredHeaders,
            TimeSpan? timeout = default)
            where TResponse : class
        {
            if (uri is null) throw new ArgumentNullException(nameof(uri));
            if (requestObject is null) throw new ArgumentNullException(nameof(requestObject));

            return GetResponse<TResponse>(uri, jsonSerializer.Serialize(requestObject), requiredHeaders);
        }

        private HttpResult<TResponse> GetResponse<TResponse>(Uri uri, byte[] requestBody, IEnumerable<IHttpHeader> requiredHeaders)
            where TResponse : class
        {
            try
            {
                // A new invoker is created for each call, bound to that request's URI.
                var httpConnectorInvoker = new HttpConnectorInvoker(httpConnector, uri);

                var httpRequestParams = requestParamsCreator.Create(requiredHeaders);
                var httpResult = httpConnectorInvoker.Invoke(httpRequestParams, requestBody);

                // The raw response bytes are deserialized as JSON into TResponse. If
                // deserialization fails, the general catch below turns it into a 500 result.
                var resposneBody = jsonSerializer.Deserialize<TResponse>(httpResult.Data);
                return HttpResult<TResponse>.CreateSuccessful(uri, resposneBody);
            }
            catch (ReportingHttpServiceException reportingHttpException)
            {
                logger.Warn($"Unsuccessful request to '{uri}'", reportingHttpException);
                return HttpResult<TResponse>.CreateError(uri, errorCode, reportingHttpException.Message, reportingHttpException.HttpStatusCode);
            }
            catch (Exception e)
            {
                logger.Warn($"Unexpected error on request to '{uri}'", e);
                return HttpResult<TResponse>.CreateError(uri, errorCode, e.Message, HttpStatusCode.InternalServerError);
            }
        }
    }
}
