/*
 * Builds document and signature content accessors that all share one process-wide
 * LimitedDocumentContentCache keyed by Guid. Each accessor is a lazy loader wrapped in the caching
 * decorator. The lazy loader fetches content through a manager resolved from a session container
 * opened for that load. RemoveFromCache evicts an id from the same shared cache.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors
{
	public static class ContentAccessorsFactory
	{
		[NotNull]
		public static IContentAccessor<Guid, IDocumentContent> CreateDocumentContentAccessor(
			Guid id, IDocumentContent contentInitial = null)
		{
			// The lambda captures id, so each load asks the document manager for exactly this
			// document's content.
			return CreateContentAccessorWithCache(
				id, contentInitial, container => container.Get<IDCManager>().GetDocumentContent(id));
		}

		[NotNull]
		public static IContentAccessor<Guid, IDocumentContent> CreateSignatureContentAccessor(
			Guid id, IDocumentContent contentInitial = null)
		{
			return CreateContentAccessorWithCache(
				id,
				contentInitial,
				container => container.Get<ISignaturesManager>().GetSignatureContent(id));
		}

		public static void RemoveFromCache(Guid id)
		{
			cache.Remove(id);
		}

		[NotNull]
		private static IContentAccessor<Guid, IDocumentContent> CreateContentAccessorWithCache(
			Guid id,
			[CanBeNull] IDocumentContent content,
			[NotNull] Func<ISessionContainer, IDocumentContent> getRetriever)
		{
			return new ContentAccessorWithCache<Guid, IDocumentContent>(
				new LazyContentAccessor<Guid, IDocumentContent>(id, getRetriever), cache, content);
		}

		/// <summary>
		/// Because it is static, every accessor from this factory reads and evicts the same
		/// entries. The cache subscribes itself to DocumentContentSavedEvent when this field is
		/// initialised.
		/// </summary>
		[NotNull]
		private static readonly IContentCache<Guid, IDocumentContent> cache = new LimitedDocumentContentCache();
	}
}
