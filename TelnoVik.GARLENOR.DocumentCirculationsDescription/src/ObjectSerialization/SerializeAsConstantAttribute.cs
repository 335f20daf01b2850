/*
 * Field attribute carrying a fixed string. When serializing a non-null field,
 * ObjectXmlSerializer_WalkOverFields writes this text in place of the field's value.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeAsConstantAttribute : Attribute
    {
        private readonly string constantValue;

        public SerializeAsConstantAttribute(string constantValue)
        {
            this.constantValue = constantValue;
        }

        public string ConstantValue
        {
            get { return constantValue; }
        }
    }
}
