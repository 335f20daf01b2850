/*
 * Supplies the standard log and error writers, each bound to this factory, and leaves the choice
 * of error source writer to subclasses.
 */
namespace TelnoVik.GARLENOR.DOM
{
    public abstract class StandardXmlRepresentationFactory : XmlRepresentationFactory
    {
        public override ErrorLogXmlRepresentor GetErrorLogXmlRepresentor()
        {
            return new StandardErrorLogXmlRepresentor(this);
        }

        public override ErrorXmlRepresentor GetErrorXmlRepresentor()
        {
            return new StandardErrorXmlRepresentor(this);
        }

        public abstract override ErrorSourceXmlRepresentor GetErrorSourceXmlRepresentor();
    }
}
