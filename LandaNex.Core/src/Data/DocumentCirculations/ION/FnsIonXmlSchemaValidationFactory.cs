/*
 * A factory that creates each XmlSchemaValidator bound to the FnsIonDC type and the given XSD file
 * name.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    public class FnsIonXmlSchemaValidationFactory : TelnoVik.GARLENOR.LandaNex.Tools.XmlSchemaValidator.IXmlSchemaValidatorFactory
    {
		public TelnoVik.GARLENOR.LandaNex.Tools.XmlSchemaValidator.XmlSchemaValidator Create(string xsdFileName)
		{
			return new TelnoVik.GARLENOR.LandaNex.Tools.XmlSchemaValidator.XmlSchemaValidator(typeof(FnsIonDC), xsdFileName);
		}
    }
}
