// Stand-in for RoboContainer's RoboContainer.Infection.PluginAttribute: reuse policy declared on a plugin type.
using System;

using RoboContainer.Core;

namespace RoboContainer.Infection
{
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
    public class PluginAttribute : Attribute
    {
        public ReusePolicy ReusePluggable { get; set; } = ReusePolicy.SingletonForContainer;
    }
}
