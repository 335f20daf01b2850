/*
 * Contract for a factory that creates an ObjectXmlSerializer for a given System.Type. An
 * implementation may return null, as ObjectXmlSerializerFactory_Bytes does for types other than
 * byte arrays.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    public abstract class ObjectXmlSerializerFactory
    {
        public abstract ObjectXmlSerializer Create(System.Type type);
    }
}
