/*
 * Wraps a content accessor with a shared cache keyed by the accessor's Id. Get serves cached
 * content, or loads it through the inner accessor and caches it. OnSaved refreshes the entry and
 * forwards, and OnUpdated evicts it and forwards.
 */
using System;

using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors
{
	public class ContentAccessorWithCache<TId, TContent> : IContentAccessor<TId, TContent>
		where TContent : class
	{
		public ContentAccessorWithCache(
			IContentAccessor<TId, TContent> contentAccessor,
			[NotNull] IContentCache<TId, TContent> contentCache,
			TContent content = null)
		{
			if(contentAccessor == null)
				throw new ArgumentNullException("contentAccessor");
			if(contentCache == null)
				throw new ArgumentNullException("contentCache");
			this.contentAccessor = contentAccessor;
			this.contentCache = contentCache;
			// A null initial content leaves any existing entry alone, while a non-null one
			// overwrites the entry under the inner accessor's Id so the first Get can skip
			// loading.
			if(content != null)
				contentCache.Put(contentAccessor.Id, content);
		}

		public TContent Get()
		{
			TId id = Id;
			TContent content = contentCache.Get(id);
			// The cache may have evicted the entry since the last call, so a miss simply reloads
			// through the inner accessor.
			if(content == null)
			{
				content = contentAccessor.Get();
				log.Debug(string.Format("method Get. Put content to cache: {0}", id));
				contentCache.Put(id, content);
			}
			else
				log.Debug(string.Format("method Get. Got content from cache: {0}", id));
			return content;
		}

		public void OnSaved(TContent content)
		{
			TId id = Id;
			// Null content is only logged: neither the cache nor the inner accessor is told about
			// it.
			if(content != null)
			{
				log.Debug(string.Format("method OnSaved. Put content to cache: {0}", id));
				contentCache.Put(id, content);
				contentAccessor.OnSaved(content);
			}
			else
				log.Debug(string.Format("method OnSaved. Called OnSaved for null content: {0}", id));
		}

		public void OnUpdated()
		{
			TId id = Id;
			log.Debug(string.Format("method OnUpdated. Remove content from cache: {0}", id));
			// Evicting before forwarding makes the next Get reload through the inner accessor.
			contentCache.Remove(id);
			contentAccessor.OnUpdated();
		}

		#region Properties

		public TId Id
		{
			get { return contentAccessor.Id; }
		}

		#endregion

		private static readonly ILog log = LogManager.GetLogger("Notification");
		private readonly IContentAccessor<TId, TContent> contentAccessor;
		[NotNull] private readonly IContentCache<TId, TContent> contentCache;
	}
}
