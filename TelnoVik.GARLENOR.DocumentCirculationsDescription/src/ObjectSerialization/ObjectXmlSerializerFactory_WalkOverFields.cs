/*
 * Returns a new ObjectXmlSerializer_WalkOverFields for any type, ignoring the type argument, and
 * never returns null.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    class ObjectXmlSerializerFactory_WalkOverFields : ObjectXmlSerializerFactory
    {
        public override ObjectXmlSerializer Create(Type type)
        {
            return new ObjectXmlSerializer_WalkOverFields();
        }
    }
}
