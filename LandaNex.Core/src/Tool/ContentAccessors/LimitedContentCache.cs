/*
 * Keeps a bounded cache of content in a dictionary, plus a linked list of ids in first-insertion
 * order, both guarded by one reader-writer lock. Putting a new id first evicts the oldest entries
 * while the subclass's CacheIsFull reports full, then stores the content. Putting an existing id
 * replaces its content without moving it. LimitedDocumentContentCache bounds entries by count and
 * by total data size, and drops an entry when a DocumentContentSavedEvent names it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.Document;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors
{
	[InstanceIsThreadSafe]
	public abstract class LimitedContentCache<TId, TContent> : IContentCache<TId, TContent>
		where TContent : class
	{
		[NotNull]
		private readonly ReaderWriterLockSlim locker = new ReaderWriterLockSlim();

		[NotNull]
		private readonly LinkedList<TId> idsList = new LinkedList<TId>();

		[NotNull]
		private readonly Dictionary<TId, TContent> cache = new Dictionary<TId, TContent>();

		#region IContentCache<TId,TContent> Members

		public TContent Get(TId id)
		{
			// The default value of TId is rejected as if it were a null id.
			if(Equals(id, default(TId)))
				throw new ArgumentNullException("id");
			locker.EnterReadLock();
			try
			{
				return FindInternal(id);
			}
			finally
			{
				locker.ExitReadLock();
			}
		}

		public void Put(TId id, TContent content)
		{
			if(content == null)
				throw new ArgumentNullException("content");
			if(Equals(id, default(TId)))
				throw new ArgumentNullException("id");
			locker.EnterWriteLock();
			try
			{
				// Eviction runs only for an id not yet cached, so replacing an existing entry
				// skips the size check.
				if(FindInternal(id) == null)
					AdjustCacheSize(content);
				AddOrUpdateInternal(id, content);
			}
			finally
			{
				locker.ExitWriteLock();
			}
		}

		public void Remove(TId id)
		{
			if(Equals(id, default(TId)))
				throw new ArgumentNullException("id");
			locker.EnterWriteLock();
			try
			{
				RemoveInternal(id);
			}
			finally
			{
				locker.ExitWriteLock();
			}
		}

		#endregion

		// ReSharper disable UnusedParameter.Local
		protected abstract bool CacheIsFull([NotNull] IDictionary<TId, TContent> cache, TContent newContent);
		// ReSharper restore UnusedParameter.Local

		private void AdjustCacheSize(TContent content)
		{
			int removedCount = 0;
			// Evicts from the front of the list, oldest first. With maxCount 3 and A, B and C
			// cached, putting D finds Count 3 >= 3, removes A, then sees Count 2 and stops. The
			// Count > 0 guard ends the loop on an empty cache, so a single item over the size
			// limit is still stored.
			while(cache.Count > 0 && CacheIsFull(cache, content))
			{
				RemoveFirstInternal();
				removedCount++;
			}
			if(removedCount > 0)
				log.Info(string.Format("Cache is full. {0} first items are removed.", removedCount));
		}


		private void RemoveInternal(TId id)
		{
			// An unknown id is a no-op for both collections.
			idsList.Remove(id);
			cache.Remove(id);
		}

		private void AddOrUpdateInternal(TId id, TContent content)
		{
			// The indexer both adds and replaces. A replaced id keeps its list position, so an
			// update does not make the entry any younger.
			cache[id] = content;
			if(!idsList.Contains(id))
				idsList.AddLast(id);
		}

		private void RemoveFirstInternal()
		{
			// Reached only from AdjustCacheSize, which checks that the cache is non-empty; the
			// list and the dictionary hold the same ids.
			TId id = idsList.First.Value;
			idsList.RemoveFirst();
			cache.Remove(id);
		}

		[CanBeNull]
		private TContent FindInternal([NotNull] TId id)
		{
			TContent result;
			if(!cache.TryGetValue(id, out result))
				return null;
			return result;
		}

		private static readonly log4net.ILog log = LogManager.GetLogger("Core");
	}

	[InstanceIsThreadSafe]
	public class LimitedDocumentContentCache : LimitedContentCache<Guid, IDocumentContent>, IEventSubscriber<DocumentContentSavedEvent>
	{
		public LimitedDocumentContentCache()
			: this(2400, NumberExtensions.Megabyte(200))
		{
		}

		public LimitedDocumentContentCache(uint maxCount, long maxTotalSize)
		{
			this.maxCount = maxCount;
			this.maxTotalSize = maxTotalSize;
			// The check runs after the fields are assigned, and since the type is uint it rejects
			// only zero.
			if(maxCount <= 0)
				throw new ArgumentException("Параметр должен быть больше нуля.", "maxCount");
			Subscribe();
		}

		#region IEventSubscriber<DocumentContentSavedEvent> Members

		public void OnEvent(DocumentContentSavedEvent anEvent)
		{
			// Dropping a saved document's entry makes the next Get through an accessor reload it.
			Remove(anEvent.DocumentId);
		}

		#endregion

		protected override bool CacheIsFull(IDictionary<Guid, IDocumentContent> cache, IDocumentContent newContent)
		{
			// Sizes are summed over every cached value on each call. With a 200 MB limit, 150 MB
			// cached and a 60 MB new item, 210 >= 200, so the oldest entry is removed and the test
			// repeats.
			return cache.Count >= maxCount ||
			       GetTotalSize(cache) + GetSize(newContent) >= maxTotalSize;
		}

		private void Subscribe()
		{
			KEContainer.Instance
				.Get<INotificationBus>()
				.ForEvent<DocumentContentSavedEvent>()
				.Subscribe(this);
		}

		private long GetTotalSize(IDictionary<Guid, IDocumentContent> cache)
		{
			return cache.Values.Sum(v => GetSize(v));
		}

		private long GetSize(IDocumentContent documentContent)
		{
			// Only DocumentContent instances have a size; any other IDocumentContent counts as 0
			// and is limited only by maxCount.
			if(documentContent is Data.DocumentCirculations.DocumentContent)
				return documentContent.GetData().Size;
			return 0;
		}

		private readonly uint maxCount;
		private readonly long maxTotalSize;
	}
}
