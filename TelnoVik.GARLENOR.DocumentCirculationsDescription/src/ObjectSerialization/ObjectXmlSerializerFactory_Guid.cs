/*
 * Supplies the Guid serializer for exactly the Guid type and returns null for every other type,
 * nullable Guid included.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    internal class ObjectXmlSerializerFactory_Guid : ObjectXmlSerializerFactory
    {
        public override ObjectXmlSerializer Create(Type type)
        {
            if(type.Equals(typeof(Guid)))
                return new ObjectXmlSerializer_Guid();
            else
                return null;
        }
    }
}
