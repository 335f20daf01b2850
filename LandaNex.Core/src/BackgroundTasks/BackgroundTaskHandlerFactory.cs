/*
 * Turns a stored task's handler type name into a live handler instance. It searches the types the
 * provider returns for IBackgroundTaskHandler, picks the first whose FullName equals the task's
 * TaskHandlerTypeName, and asks the container to build it. Every failure along the way is raised
 * as BackgroundTaskClientException, so the executor retries it on the client schedule and
 * eventually drops the task.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Tools.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks
{
    public class BackgroundTaskHandlerFactory : IBackgroundTaskHandlerFactory
    {
        public BackgroundTaskHandlerFactory([NotNull] IKELiteTypesProvider landaNexTypesProvider, [NotNull] IContainerProvider containerProvider)
        {
            this.landaNexTypesProvider = landaNexTypesProvider ?? throw new ArgumentNullException(nameof(landaNexTypesProvider));
            this.containerProvider = containerProvider ?? throw new ArgumentNullException(nameof(containerProvider));
        }

        public IBackgroundTaskHandler CreateFor([NotNull] BackgroundTask task)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));

            // The comparison is ordinal and case-sensitive against Type.FullName, so the stored
            // name must include the namespace, and a nested type uses a plus sign, as in
            // Outer+Inner.
            var type = landaNexTypesProvider
                      .GetHeirClasses(MainType)
                      .FirstOrDefault(x => string.Equals(x.FullName, task.TaskHandlerTypeName));
            if (type == null)
                throw new BackgroundTaskClientException($"Not found background task handler type with name '{task.TaskHandlerTypeName}'");

            var handler = TryGetFromContainer(type);
            if (handler == null)
                throw new BackgroundTaskClientException($"Could not get background task handler with name '{task.TaskHandlerTypeName}' from container");

            return handler;
        }

        private IBackgroundTaskHandler TryGetFromContainer(Type type)
        {
            try
            {
                // The as cast yields null when the container returns an object that is not a
                // handler, which CreateFor reports as its own client exception; container
                // exceptions are wrapped with the inner exception kept.
                return containerProvider.Container.Get(type) as IBackgroundTaskHandler;
            }
            catch (Exception exception)
            {
                throw new BackgroundTaskClientException($"The container was unable to create a '{type.FullName}'", exception);
            }
        }

        private readonly IKELiteTypesProvider landaNexTypesProvider;
        private readonly IContainerProvider containerProvider;

        private static readonly Type MainType = typeof(IBackgroundTaskHandler);
    }
}
