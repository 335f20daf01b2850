/*
 * Hands out the root container and session containers; the committed variant takes an optional
 * concurrent-transaction flag that defaults to false.
 */
using RoboContainer.Core;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Container
{
    public interface ISessionContainerFactory
    {
        IContainer GetContainer();
        ISessionContainer GetSessionContainer();
        ISessionContainer GetSessionCommitedContainer(bool concurrentTransaction = false);
    }
}
