/*
 * Base for PFR report document serializers that fixes the schema validator factory. Subclasses
 * supply the description, schema file and optional log through a protected constructor.
 */
using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.XmlSchemaValidator;


namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
	public class PfrReportDocumentSerializer<TDocument> : DocumentSerializer<TDocument>
	{
		protected PfrReportDocumentSerializer(string documentDescription, string schemaFileName, ILog log = null)
			: base(documentDescription, new PfrReportXmlSchemaValidatorFactory(), schemaFileName, log)
		{
		}
	}
}
