/*
 * Declares a contract that builds an XmlSchemaValidator from an XSD file name.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.XmlSchemaValidator
{
    public interface IXmlSchemaValidatorFactory
    {
        XmlSchemaValidator Create(string xsdFileName);
    }
}
