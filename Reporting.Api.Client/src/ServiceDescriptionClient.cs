/*
 * Fetches a service description by HTTP GET on the given URI, passing any required headers, and
 * returns the deserialized value; this is the uncached client that the caching client wraps.
 */
using System;
using System.Collections.Generic;
using log4net;
using Reporting.Api.Client.Http;
using Reporting.Api.Client.Kontur.Api.Models;

namespace Reporting.Api.Client
{
	internal class ServiceDescriptionClient : IServiceDescriptionClient
	{
		private readonly ILog log;
		private readonly IHttpSender httpSender;

		public ServiceDescriptionClient(IHttpSender httpSender, ILog log)
		{
			this.httpSender = httpSender;
			this.log = log;
		}

		public ServiceDescription GetDescription(Uri uri, IEnumerable<IHttpHeader> requiredHeaders = null)
		{
			if (uri == null)
				throw new ArgumentNullException("uri");
			log.Debug(string.Format("Get service document [{0}]", uri));
			return httpSender.Get<ServiceDescription>(uri, requiredHeaders).GetValue();
		}
	}
}
