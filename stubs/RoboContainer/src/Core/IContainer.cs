// Stand-in for RoboContainer's RoboContainer.Core.IContainer: resolves plugins and makes child containers.
using System;
using System.Collections.Generic;

namespace RoboContainer.Core
{
    public interface IContainer
    {
        T Get<T>();
        object Get(Type pluginType);
        IEnumerable<T> GetAll<T>();
        IEnumerable<object> GetAll(Type pluginType);

        /// <summary>
        /// A child container: what <paramref name="configure"/> sets up overrides the parent's
        /// configuration, everything else (configuration and reusable instances) is shared.
        /// </summary>
        IContainer With(Action<IContainerConfigurator> configure);
    }
}
