/*
 * Hands value types other than Guid and DateTime, and also String, to the general value
 * serializer. For example, int and enums match, while Guid returns null.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    internal class ObjectXmlSerializerFactory_ValueType : ObjectXmlSerializerFactory
    {
        public override ObjectXmlSerializer Create(Type type)
        {
            if((type.IsValueType && (!type.Equals(typeof(Guid))) && (!type.Equals(typeof(DateTime)))) || type.Equals(typeof(String)))
                return new ObjectXmlSerializer_ValueType(type);
            else
                return null;
        }
    }
}
