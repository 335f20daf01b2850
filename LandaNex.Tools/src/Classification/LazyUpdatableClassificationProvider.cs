/*
 * Holds a classification provider built from the local resources directory, creating it on first
 * Snapshot access and replacing it wholesale on Update. Events from the inner provider are relayed
 * through OnBuild and OnUpdate, and Update also raises OnUpdate itself with the new snapshot. One
 * lock object serialises creation and replacement.
 */
using System;
using Kontur.FormsClassification;
using Kontur.FormsClassification.Core;
using TelnoVik.GARLENOR.LandaNex.Tools.VostokLogging;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification
{
    public class LazyUpdatableClassificationProvider : IUpdatableClassificationProvider
    {
        private readonly object lockObject = new object();
        private IClassificationProvider classificationProvider;
        private readonly ILocalClassificationResourcesManager resourcesManager;

        /// <summary>
        /// These events start with empty handlers, so the relay methods can call Invoke when nobody
        /// has subscribed.
        /// </summary>
        public event Action<IClassificationSnapshot> OnBuild = snapshot => {};
        public event Action<IClassificationSnapshot> OnUpdate = snapshot => {};
        public event Action<string> OnResourceUnitingError = str => {};

        public LazyUpdatableClassificationProvider(
            [NotNull] ILocalClassificationResourcesManager resourcesManager
        )
        {
            this.resourcesManager = resourcesManager ?? throw new ArgumentNullException(nameof(resourcesManager));
        }

        public IClassificationSnapshot Snapshot => ClassificationProvider.Snapshot;

        /// <summary>
        /// The old provider's handlers are detached before it is replaced, so its later events stop
        /// reaching this object's subscribers.
        /// </summary>
        public void Update()
        {
            lock (lockObject)
            {
                if (classificationProvider != null)
                {
                    classificationProvider.OnBuild -= BuildInternal;
                    classificationProvider.OnUpdate -= UpdateInternal;
                }

                classificationProvider = CreateProvider();
                // Handlers run while the lock is held; another thread calling Update or making the
                // first Snapshot access meanwhile blocks until they return.
                UpdateInternal(classificationProvider.Snapshot);
            }
        }
        
        public void Dispose()
        {
            // Dispose does not take the lock; because the field is reset to null, a later Snapshot
            // access builds a fresh provider.
            classificationProvider?.Dispose();
            classificationProvider = null;
        }

        private IClassificationProvider CreateProvider()
        {
            // The provider is built from whatever directory the resources manager reports at this
            // moment, so files rewritten there are picked up by the next Update.
            var provider = ClassificationProviderBuilder
                .Start(
                    new VostokLog()
                )
                .WithBuiltClassificationFromDirectory(resourcesManager.ResourcesRootDirectoryPath)
                .Build();
            provider.OnUpdate += UpdateInternal;
            provider.OnBuild += BuildInternal;

            return provider;
        }

        private void BuildInternal(IClassificationSnapshot snapshot) => OnBuild.Invoke(snapshot);

        private void UpdateInternal(IClassificationSnapshot snapshot) => OnUpdate.Invoke(snapshot);

        private IClassificationProvider ClassificationProvider
        {
            get
            {
                // This is double-checked locking: the unlocked null test skips the lock once a
                // provider exists, and the second test inside stops two threads from both building
                // one.
                if (classificationProvider == null)
                {
                    lock (lockObject)
                    {
                        if (classificationProvider == null)
                            classificationProvider = CreateProvider();
                    }
                }

                return classificationProvider;
            }
        }
    }
}
