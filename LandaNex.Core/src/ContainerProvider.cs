/*
 * Holds the container passed to its constructor and hands that same instance out through
 * Container.
 */
using RoboContainer.Core;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    internal class ContainerProvider : IContainerProvider
    {
        public ContainerProvider(IContainer container)
        {
            Container = container;
        }

        public IContainer Container { get; }
    }
}
