/*
 * Sends a typed request to a named API method by finding the method's URI through service
 * descriptions. Starting from ApiUri, the description client returns the root description, whose
 * links give the service URI. That service's own description then gives the method URI, and the
 * HTTP sender sends the data there with RequiredHeaders and the fixed timeout. The shorter
 * constructor wraps the same HTTP sender in a CachedServiceDescriptionClient with its default
 * lifetime. ApiUri and RequiredHeaders are settable, and each call reads their current values.
 */
using System;
using System.Collections.Generic;
using log4net;
using Reporting.Api.Client.Exceptions;
using Reporting.Api.Client.Http;
using Reporting.Api.Client.Kontur.Api.Models;

namespace Reporting.Api.Client.Senders
{
    public class ApiSender : IApiSender, IHasApiUri
    {
        public ApiSender(
            Uri apiUri,
            IHttpSender httpSender,
            TimeSpan httpTimeout,
            ILog log)
            : this(
                apiUri,
                httpSender,
                httpTimeout,
                new CachedServiceDescriptionClient(httpSender, CachedServiceDescriptionClient.DefaultCacheLifetime, log),
                log)
        {
        }

        public ApiSender(
            Uri apiUri,
            IHttpSender httpSender,
            TimeSpan httpTimeout,
            IServiceDescriptionClient descriptionClient,
            ILog log)
        {
            // apiUri is not null-checked here; only the collaborators and the log are.
            if (httpSender == null)
                throw new ArgumentNullException(nameof(httpSender));
            if (descriptionClient == null)
                throw new ArgumentNullException(nameof(descriptionClient));
            if (log == null)
                throw new ArgumentNullException(nameof(log));

            ApiUri = apiUri;
            this.httpSender = httpSender;
            this.httpTimeout = httpTimeout;
            this.log = log;
            this.descriptionClient = descriptionClient;
        }

        private readonly IHttpSender httpSender;
        private readonly TimeSpan httpTimeout;
        private readonly IServiceDescriptionClient descriptionClient;
        private readonly ILog log;

        /* ---------  IApiSender  ---------  */

        /// <summary>
        /// Api seed uri
        /// Base api link for requests from client. This base link is needed for receiving service description 
        /// and additional links.
        /// </summary>
        public Uri ApiUri { get; set; }

        /// <summary>
        /// Passed unchanged to both description lookups and to the method request on every call;
        /// nothing here gives it a value.
        /// </summary>
        public IEnumerable<IHttpHeader> RequiredHeaders { get; set; }

        public HttpResult<TResponse> Send<TRequest, TResponse>(string serviceName, string methodName, TRequest data)
            where TRequest : class
            where TResponse : class
        {
            if (serviceName == null)
                throw new ArgumentNullException(nameof(serviceName));
            if (methodName == null)
                throw new ArgumentNullException(nameof(methodName));
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            // The URI is looked up again on every send, so any caching is left to the description
            // client.
            var methodUri = GetMethodUri(serviceName, methodName);
            return httpSender.Send<TRequest, TResponse>(methodUri, data, RequiredHeaders, httpTimeout);
        }

        /// <summary>
        /// Resolves the URI in two lookups. For example, service "instances" and method "update"
        /// take the "instances" link from the root description, then the "update" link from that
        /// service's description. Whatever either lookup throws is rethrown as
        /// ServiceDescriptionException with the original as inner exception. Failures of the later
        /// HTTP send are not wrapped here.
        /// </summary>
        private Uri GetMethodUri(string serviceName, string methodName)
        {
            try
            {
                var serviceLink = descriptionClient.GetDescription(ApiUri, RequiredHeaders)
                    .Links.GetUri(serviceName);
                var methodLink = descriptionClient.GetDescription(serviceLink, RequiredHeaders)
                    .Links.GetUri(methodName);
                return methodLink;
            }
            catch (Exception e)
            {
                throw new ServiceDescriptionException(e);
            }
        }
    }
}
