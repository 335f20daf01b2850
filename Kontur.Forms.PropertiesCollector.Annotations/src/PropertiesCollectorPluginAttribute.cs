/*
 * Attribute that tags a class, interface or struct with a name, fixed at construction and read
 * through Name.
 */
using System;

namespace Kontur.Forms.PropertiesCollector.Annotations
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct)]
    public class PropertiesCollectorPluginAttribute : Attribute
    {
        public PropertiesCollectorPluginAttribute(string name)
        {
            // Stored unchecked, so null or empty names pass through.
            Name = name;
        }

        public string Name { get; }
    }
}
