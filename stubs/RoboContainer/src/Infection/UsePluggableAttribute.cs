// Stand-in for RoboContainer's RoboContainer.Infection.UsePluggableAttribute: the implementation of a plugin, named on it.
using System;

namespace RoboContainer.Infection
{
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class, AllowMultiple = true)]
    public class UsePluggableAttribute : Attribute
    {
        public UsePluggableAttribute(Type pluggableType)
        {
            PluggableType = pluggableType;
        }

        public Type PluggableType { get; }
    }
}
