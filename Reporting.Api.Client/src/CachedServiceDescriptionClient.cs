/*
 * Wraps another description client with a process-wide cache. GetDescription looks the URI up in
 * Cache.Global and calls the wrapped client only on a miss, then stores the fetched description
 * for the configured lifetime.
 */
using System;
using System.Collections.Generic;
using log4net;

using Reporting.Api.Client.Caching;
using Reporting.Api.Client.Http;

namespace Reporting.Api.Client
{
	internal sealed class CachedServiceDescriptionClient : IServiceDescriptionClient
	{
		public static TimeSpan DefaultCacheLifetime = TimeSpan.FromMinutes(5);
		
		private readonly TimeSpan cacheLifetime;
		private readonly IServiceDescriptionClient baseDescriptionClient;

		public CachedServiceDescriptionClient(IHttpSender httpSender, TimeSpan cacheLifetime, ILog log)
			: this(new ServiceDescriptionClient(httpSender, log), cacheLifetime)
		{
		}

		public CachedServiceDescriptionClient(IServiceDescriptionClient baseDescriptionClient, TimeSpan cacheLifetime)
		{
			if (baseDescriptionClient == null)
				throw new ArgumentNullException("baseDescriptionClient");
			this.cacheLifetime = cacheLifetime;
			this.baseDescriptionClient = baseDescriptionClient;
		}

		public Reporting.Api.Client.Kontur.Api.Models.ServiceDescription GetDescription(Uri uri, IEnumerable<IHttpHeader> requiredHeaders = null)
		{
			if (uri == null)
				throw new ArgumentNullException("uri");
			var cache = Cache.Global;
			// The key is the class full name plus the URI, so requiredHeaders play no part in it:
			// two calls with the same URI but different headers share one entry.
			var objectId = string.Format("{0}:{1}", GetType().FullName, uri);
			var result = (Reporting.Api.Client.Kontur.Api.Models.ServiceDescription) cache.Get(objectId);
			if (result == null)
			{
				result = baseDescriptionClient.GetDescription(uri, requiredHeaders);
				// The lifetime is passed as whole seconds and the cast truncates, so 5 minutes
				// gives 300 and 90.7 seconds gives 90.
				cache.AddOrUpdate(objectId, result, (int)cacheLifetime.TotalSeconds);
			}
			return result;
		}
	}
}
