/*
 * Field attribute giving the XML element name that ObjectXmlSerializer_WalkOverFields uses for the
 * field in both directions, instead of the field's own name.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializedNameAttribute : Attribute
    {
        private readonly string name;

        public SerializedNameAttribute(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }
    }
}
