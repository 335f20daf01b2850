/*
 * Keeps the current classification snapshot for readers. The first read of Snapshot initializes
 * the resource provider, builds a snapshot from its resources and raises OnBuild. Later updates
 * from the provider are rebuilt with TryBuild; when that returns a snapshot, it replaces the
 * current one and OnUpdate is raised, while an update that arrives before the first build throws.
 * Both paths run under one lock, and uniting errors from the builder are re-raised as this
 * object's own event.
 */
using System;

using Kontur.FormsClassification.Core.ResourceProviders;
using Kontur.FormsClassification.Resolver;

namespace Kontur.FormsClassification.Core
{
    public class ClassificationProvider : IClassificationProvider, IDisposable, IMessageNotifier
	{
		public ClassificationProvider(
			IResourceProvider resourceProvider,
			IClassificationSnapshotBuilder snapshotBuilder)
		{
			this.resourceProvider = resourceProvider;
			this.snapshotBuilder = snapshotBuilder;

			resourceProvider.OnUpdate += OnUpdateInternal;
			snapshotBuilder.OnResourceUnitingError += message =>
			{
				OnResourceUnitingError?.Invoke(message);
			};
		}

		public IClassificationSnapshot Snapshot
		{
			get
			{
				// Lock-free fast path: the volatile flag makes an already built snapshot visible
				// without taking the lock.
				if (initialized)
					return snapshot;

				lock (lockObject)
				{
					if (initialized)
						return this.snapshot;

					resourceProvider.Init();
					var resourcesIdentified = resourceProvider.GetResources();
					var snapshot = snapshotBuilder.Build(resourcesIdentified);

					// The snapshot is stored before the flag is set, so a reader that passes the
					// fast-path check never gets a null snapshot.
					this.snapshot = snapshot;
					initialized = true;

					OnBuild?.Invoke(snapshot);

					return this.snapshot;
				}
			}
		}

		public event Action<IClassificationSnapshot> OnBuild;
		public event Action<IClassificationSnapshot> OnUpdate;

		public void Dispose()
		{
			(resourceProvider as IDisposable)?.Dispose();
		}

		public event Action<string> OnResourceUnitingError;

		private void OnUpdateInternal(IResourcesIdentified resourcesIdentified)
		{
			if (!initialized)
				throw new Exception("Wrong object state. ResourceProvider is not initialized.");

			lock (lockObject)
			{
				// A null result from TryBuild keeps the previous snapshot and raises no event.
				var newSnapshot = snapshotBuilder.TryBuild(resourcesIdentified);
				if (newSnapshot != null)
				{
					snapshot = newSnapshot;
					OnUpdate?.Invoke(newSnapshot);
				}
			}
		}

		private volatile bool initialized;
		private volatile IClassificationSnapshot snapshot;

		private readonly object lockObject = new object();
		private readonly IResourceProvider resourceProvider;
		private readonly IClassificationSnapshotBuilder snapshotBuilder;
	}
}
