/*
 * Standard factory variant whose error sources are written by their own Serialize method.
 */
namespace TelnoVik.GARLENOR.DOM
{
    public class XmlSerializationFactory : StandardXmlRepresentationFactory
    {
        public override ErrorSourceXmlRepresentor GetErrorSourceXmlRepresentor()
        {
            return new ErrorSourceXmlSerializer(this);
        }
    }
}
