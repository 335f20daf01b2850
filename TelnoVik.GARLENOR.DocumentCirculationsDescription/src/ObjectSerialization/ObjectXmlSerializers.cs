/*
 * Keeps an ordered list of serializer factories and answers each lookup with the first serializer
 * that a factory offers for the type.
 */
using System.Collections;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    public class ObjectXmlSerializers
    {
        public ObjectXmlSerializers(ObjectXmlSerializerFactory[] userFactories)
        {
            // Order decides which serializer wins: Guid, DateTime, value types, bytes, arrays and
            // Version come first, then the caller's factories, then field walking last, so a
            // caller factory never sees a type that an earlier factory already accepts.
            var factories = new ArrayList();
            factories.Add(new ObjectXmlSerializerFactory_Guid());
            factories.Add(new ObjectXmlSerializerFactory_DateTime());
            factories.Add(new ObjectXmlSerializerFactory_ValueType());
            factories.Add(new ObjectXmlSerializerFactory_Bytes());
            factories.Add(new ObjectXmlSerializerFactory_Array());
            factories.Add(new ObjectXmlSerializerFactory_Version());
            factories.AddRange(userFactories);
            factories.Add(new ObjectXmlSerializerFactory_WalkOverFields());
            objectXmlSerializerFactories = (ObjectXmlSerializerFactory[])factories.ToArray(typeof(ObjectXmlSerializerFactory));
        }

        public ObjectXmlSerializer GetObjectSerializer(System.Type type)
        {
            foreach (ObjectXmlSerializerFactory factory in objectXmlSerializerFactories)
            {
                // Create is called on every lookup, so nothing is cached; a null result means the
                // factory declines.
                ObjectXmlSerializer result = factory.Create(type);
                if (result != null)
                    return result;
            }
            throw new ObjectSerializationException(string.Format("Не найден подходящий сериализатор для типа '{0}'", type.FullName));
        }

        private ObjectXmlSerializerFactory[] objectXmlSerializerFactories;
    }
}
