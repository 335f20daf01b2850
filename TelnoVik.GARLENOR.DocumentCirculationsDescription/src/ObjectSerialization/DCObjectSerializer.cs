/*
 * Builds an ObjectSerializer with the SignatureType, TransactionType and DocumentType factories
 * added; ObjectXmlSerializers tries these three after its built-in factories and before the
 * field-walking fallback.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    public class DCObjectSerializer : ObjectSerializer
    {
        public DCObjectSerializer() : base(new ObjectXmlSerializerFactory[]
                                                      {
                                                          new ObjectXmlSerializerFactory_SignatureType(),
                                                          new ObjectXmlSerializerFactory_TransactionType(),
                                                          new ObjectXmlSerializerFactory_DocumentType()
                                                      })
        {
        }
    }
}
