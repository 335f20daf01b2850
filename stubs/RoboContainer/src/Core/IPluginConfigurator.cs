// Stand-in for RoboContainer's RoboContainer.Core.IPluginConfigurator: how a requested type (plugin) is served.
using System;

namespace RoboContainer.Core
{
    public interface IPluginConfigurator
    {
        IPluginConfigurator UseInstance(object instance);
        IPluginConfigurator UseInstanceCreatedBy(Func<IContainer, Type, string[], object> create);
        IPluginConfigurator UsePluggable<TPluggable>();
        IPluginConfigurator DontUse(params Type[] pluggableTypes);
        IPluginConfigurator UsePluggablesAutosearch(bool useAutosearch);
        IPluginConfigurator ReusePluggable();
        IPluginConfigurator ReusePluggable(ReusePolicy reusePolicy);
        IPluginConfigurator ReusePluggable(IReusePolicy reusePolicy);
    }
}
