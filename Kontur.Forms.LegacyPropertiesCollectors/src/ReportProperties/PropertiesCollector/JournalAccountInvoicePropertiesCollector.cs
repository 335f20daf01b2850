/*
 * Collects properties for an invoice journal by reading the same stream twice. The first pass
 * loads an XmlDocument and takes the payer's INN, KPP and name through XPath. The second pass runs
 * the inherited requisite-reader Collect. The stream must support seeking, and MriCode is removed
 * from the result.
 */
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using Kontur.FormsClassification.Core;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
	internal class JournalAccountInvoicePropertiesCollector : F5PropertiesCollector
	{
		public JournalAccountInvoicePropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot) : base(gfv, classificationSnapshot)
		{
		}

		public override NameValueCollection GetProperties(Stream file)
		{
			// Rewinds the stream so the whole document is read whatever its position was.
			file.Seek(0, SeekOrigin.Begin);

			var doc = new XmlDocument();
			// A null resolver stops Load from fetching external resources such as DTDs.
			doc.XmlResolver = null;
			doc.Load(file);
			Collect(doc);

			// XmlDocument.Load has consumed the stream, so it must be rewound before the requisite
			// pass.
			file.Seek(0, SeekOrigin.Begin);
			using (XmlReader xmlReader = XmlReader.Create(file))
			{
				var reader = new XmlRequisiteReaderLegacy(xmlReader, classificationSnapshot.ClassificationTrash, gfv);
				Collect(reader);
			}

			properties.Remove("MriCode");
			return properties;
		}

		private void Collect(XmlNode doc)
		{
			// Because ?? binds looser than +, the organization name wins, and only when it is
			// absent is the surname, name and patronymic string joined with spaces; a missing part
			// joins as an empty string.
			var name = GetNodeValue(doc, "//СвНП/СведЮЛ/@НаимОрг")
			                    ?? GetNodeValue(doc, "//СвНП/СведИП/ФИОИП/@Фамилия")
			                    + " " + GetNodeValue(doc, "//СвНП/СведИП/ФИОИП/@Имя")
			                    + " " + GetNodeValue(doc, "//СвНП/СведИП/ФИОИП/@Отчество");
			AddPayerProperties(
				GetNodeValue(doc, "//СвНП/СведЮЛ/@ИННЮЛ"),
				GetNodeValue(doc, "//СвНП/СведИП/@ИННФЛ"),
				GetNodeValue(doc, "//СвНП/СведЮЛ/@КПП"),
				name
				);
		}

		private static string GetNodeValue(XmlNode node, string xPath)
		{
			// Returns null when the XPath matches no node.
			return node.SelectSingleNode(xPath)?.Value;
		}
	}
}
