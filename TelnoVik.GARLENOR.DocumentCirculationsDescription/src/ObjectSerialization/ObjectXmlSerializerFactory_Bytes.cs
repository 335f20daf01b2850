/*
 * Supplies an ObjectXmlSerializer_Bytes for byte arrays and returns null for every other type.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    class ObjectXmlSerializerFactory_Bytes : ObjectXmlSerializerFactory
    {
        public override ObjectXmlSerializer Create(Type type)
        {
            // The && short-circuits, so GetElementType is only called on array types, where it is
            // not null.
            if (typeof (Array).IsAssignableFrom(type) && type.GetElementType().Equals(typeof(byte)))
            {
                return new ObjectXmlSerializer_Bytes();
            }
            else
            {
                return null;
            }
        }
    }
}
