// Stand-in for RoboContainer's RoboContainer.Core.IPluggableConfigurator: settings of one implementation (pluggable).
namespace RoboContainer.Core
{
    public interface IPluggableConfigurator
    {
        IPluggableConfigurator ReuseIt();
        IPluggableConfigurator ReuseIt(ReusePolicy reusePolicy);
        IPluggableConfigurator ReuseIt(IReusePolicy reusePolicy);

        /// <summary>The type is never found by autosearch.</summary>
        IPluggableConfigurator DontUseIt();
    }
}
