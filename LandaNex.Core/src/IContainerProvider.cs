/*
 * Exposes a single RoboContainer IContainer through a read-only property.
 */
using RoboContainer.Core;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public interface IContainerProvider
    {
        IContainer Container { get; }
    }
}
