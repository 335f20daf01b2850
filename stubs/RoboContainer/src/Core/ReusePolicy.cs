// Stand-in for RoboContainer's RoboContainer.Core.ReusePolicy: the built-in reuse policies.
namespace RoboContainer.Core
{
    public enum ReusePolicy
    {
        /// <summary>One instance for the container that configures it and all its children.</summary>
        Always,
        /// <summary>A new instance on every request.</summary>
        Never,
        /// <summary>
        /// One instance per container (the default); a child shares the parent's instance unless that
        /// instance was built from something the child overrides.
        /// </summary>
        SingletonForContainer,
    }
}
