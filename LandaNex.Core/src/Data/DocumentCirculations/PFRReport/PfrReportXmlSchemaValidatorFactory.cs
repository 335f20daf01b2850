/*
 * Creates XmlSchemaValidator instances tied to the PFRReportInfo type for any schema file name
 * given.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.XmlSchemaValidator;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    /// <inheritdoc />
    public class PfrReportXmlSchemaValidatorFactory : IXmlSchemaValidatorFactory
    {
        /// <inheritdoc />
        public XmlSchemaValidator Create(string xsdFileName)
        {
            return new XmlSchemaValidator(typeof(PFRReportInfo), xsdFileName);
        }
    }
}
