/*
 * Abstract factory for the three XML writers, one each for error logs, single errors and error
 * sources.
 */
namespace TelnoVik.GARLENOR.DOM
{
    public abstract class XmlRepresentationFactory
    {
        public abstract ErrorLogXmlRepresentor GetErrorLogXmlRepresentor();
        public abstract ErrorXmlRepresentor GetErrorXmlRepresentor();
        public abstract ErrorSourceXmlRepresentor GetErrorSourceXmlRepresentor();
    }
}
