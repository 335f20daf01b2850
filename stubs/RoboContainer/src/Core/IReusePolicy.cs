// Stand-in for RoboContainer's RoboContainer.Core.IReusePolicy: a reuse policy of one's own.
namespace RoboContainer.Core
{
    public interface IReusePolicy
    {
        /// <summary>A slot per container and (plugin, pluggable) pair; it keeps what may be reused.</summary>
        IReuseSlot CreateSlot();

        /// <summary>False: set on a pluggable, the policy wins over the policy set on its plugin.</summary>
        bool Overridable { get; }
    }
}
