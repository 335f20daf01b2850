/*
 * Loads content on demand. Each Get opens a session container from the factory, runs the supplied
 * retriever in it, disposes the container and returns the result. Nothing is cached here, and the
 * OnSaved and OnUpdated notifications are ignored.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors
{
	internal class LazyContentAccessor<TId, TContent> : IContentAccessor<TId, TContent>
		where TContent : class
	{
		public LazyContentAccessor(
			TId id, [NotNull] Func<ISessionContainer, TContent> getRetriever)
			: this(id, getRetriever, KEContainer.Instance.Get<ISessionContainerFactory>())
		{
		}

		public LazyContentAccessor(
			TId id, [NotNull] Func<ISessionContainer, TContent> getRetriever,
			[NotNull] ISessionContainerFactory sessionFactory)
		{
			if(getRetriever == null)
				throw new ArgumentNullException("getRetriever");
			if(sessionFactory == null)
				throw new ArgumentNullException("sessionFactory");
			Id = id;
			this.getRetriever = getRetriever;
			this.sessionFactory = sessionFactory;
		}

		#region IContentAccessor<TId,TContent> Members

		/// <exception cref="ResultIsNullException">content is null</exception>
		public TContent Get()
		{
			TContent content;
			// The container is disposed before the content is checked or handed back, and a new
			// one is opened on every call.
			using(ISessionContainer container = sessionFactory.GetSessionContainer())
				content = getRetriever(container);
			if(content == null)
				throw new ResultIsNullException("Get");
			return content;
		}

		public TId Id { get; private set; }

		public void OnSaved(TContent content)
		{
		}

		public void OnUpdated()
		{
		}

		#endregion

		[NotNull]
		private readonly Func<ISessionContainer, TContent> getRetriever;

		private readonly ISessionContainerFactory sessionFactory;
	}
}
