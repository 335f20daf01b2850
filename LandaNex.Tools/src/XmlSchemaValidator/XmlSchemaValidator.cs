/*
 * Validates an XML stream against a schema set built once in the constructor from embedded
 * resources. Guid.xsd and BaseTypes.xsd are loaded for this class, then the caller's xsd through
 * ResourcesNamespace with typeForNamespace and the Schemas folder. Any validation error or warning
 * throws XmlSchemaException carrying the description given to Validate.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;

using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Tools.XmlSchemaValidator
{
	public class XmlSchemaValidator
	{
		private const string schemasFolderName = "Schemas";

		public XmlSchemaValidator(Type typeForNamespace, string xsdFilename)
		{
			Register(typeof (XmlSchemaValidator), String.Empty, "Guid.xsd");
			Register(typeof (XmlSchemaValidator), String.Empty, "BaseTypes.xsd");
			Register(typeForNamespace, schemasFolderName, xsdFilename);
		}

		public void Validate(Stream documentXmlData, string anDocumentDescription)
		{
			documentDescription = anDocumentDescription;

			var readerSettings = new XmlReaderSettings {ValidationType = ValidationType.Schema};
			readerSettings.ValidationFlags |= XmlSchemaValidationFlags.ProcessInlineSchema;
			readerSettings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
			// The callback throws for every event, and ReportValidationWarnings means warnings
			// reach it too.
			readerSettings.ValidationEventHandler += ValidationCallBack;

			readerSettings.Schemas.Add(xmlSchemaSet);

			using(XmlReader reader = XmlReader.Create(documentXmlData, readerSettings))
			{
				while(reader.Read())
				{
				}
			}
			// Rewinds only after a clean pass, so the stream must be seekable and is left mid-read
			// when validation throws. The reader does not close the stream.
			documentXmlData.Seek(0, SeekOrigin.Begin);
		}

		private void Register(Type typeForNamespace, string schemasFolder, string xsdFileName)
		{
			using(var textReader = new XmlTextReader(new ResourcesNamespace(typeForNamespace, schemasFolder).ReadResource(xsdFileName)))
				xmlSchemaSet.Add(null, textReader);
		}

		private void ValidationCallBack(object sender, ValidationEventArgs args)
		{
			throw new XmlSchemaException(String.Format("Ошибка при проверке схемы документа \"{0}\".", documentDescription), args.Exception);
		}

		private readonly XmlSchemaSet xmlSchemaSet = new XmlSchemaSet();
		private string documentDescription;
	}
}
