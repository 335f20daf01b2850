// Stand-in for RoboContainer's RoboContainer.Core.IContainerConfigurator: assembly scanning and per-type configuration.
using System;

namespace RoboContainer.Core
{
    public interface IContainerConfigurator
    {
        /// <summary>
        /// Scans the loaded assemblies (and the assemblies they reference) whose names start with the
        /// caller's company prefix: the first dotted part of the calling assembly's name or of the
        /// calling type's namespace.
        /// </summary>
        void ScanLoadedCompanyAssemblies();
        void ScanCallingAssembly();
        void ScanLoadedAssembliesWithPrefix(string prefix);
        IPluginConfigurator ForPlugin<TPlugin>();
        IPluginConfigurator ForPlugin(Type pluginType);
        IPluggableConfigurator ForPluggable(Type pluggableType);
    }
}
