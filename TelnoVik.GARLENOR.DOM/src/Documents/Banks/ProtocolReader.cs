/*
 * Turns a bank protocol text, read in code page 866, into a small XML document that summarizes its
 * outcome. GetErrorList first scans the whole text for error codes to classify it. It then rewinds
 * the stream and parses the text through a scanner, a token buffer and a schema factory into a
 * data tree. A positive protocol yields only an empty root element. A negative one gets one child
 * for each error-characteristics node in the tree.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM.Documents.Banks
{
	public class ProtocolReader
	{
		public BankDocumentProtocolType GetProtocolType(Stream content)
		{
			// Disposing the reader also closes the caller's stream.
			using(var reader = new StreamReader(content, Encoding.GetEncoding(866)))
				return GetProtocolType(reader);
		}

		public XmlDocument GetErrorList(Stream protocolContent, SchemaStore schemaStore, Settings settings)
		{
			// This reader is not disposed, so the stream stays open for the rewind on the next
			// line. The stream must support seeking.
			var protocolType = GetProtocolType(new StreamReader(protocolContent, Encoding.GetEncoding(866)));
			protocolContent.Seek(0, SeekOrigin.Begin);
			using(var reader = new StreamReader(protocolContent, Encoding.GetEncoding(866)))
			{
				var dataTree = LoadFile(reader, schemaStore, settings).DataTree;
				var document = new XmlDocument();
				if(protocolType == BankDocumentProtocolType.Positive)
					return DocumentWithoutErrors(document);
				return DocumentWithErrors(dataTree, document);
			}
		}

		private BankDocumentProtocolType GetProtocolType(StreamReader reader)
		{
			var regex = @"КодОшибки:(?<errorCode>\d{1,3})";
			var matches = Regex.Matches(reader.ReadToEnd(), regex);
			// Example: one match, "КодОшибки:000", gives Positive. Two zero codes, or no match at
			// all, give Negative.
			if(matches.Count == 1 && int.Parse(matches[0].Groups["errorCode"].Value) == 0)
				return BankDocumentProtocolType.Positive;
			return BankDocumentProtocolType.Negative;
		}

		private XmlDocument DocumentWithErrors(DataTree dataTree, XmlDocument document)
		{
			var protocolRootElement = document.CreateElement("Отрицательный_протокол");
			foreach(XmlElement errorElement in dataTree.RootNode.dataXmlElement.SelectNodes("//Характеристики_ошибок"))
				protocolRootElement.AppendChild(GenerateErrorNode(document, errorElement));

			document.AppendChild(protocolRootElement);
			return document;
		}

		private XmlElement GenerateErrorNode(XmlDocument document, XmlElement errorElement)
		{
			var result = document.CreateElement("Ошибка");
			foreach(XmlNode e in errorElement.ChildNodes)
				result.SetAttribute(e.Name, e.SelectSingleNode(@"@value").Value);

			return result;
		}

		private XmlDocument DocumentWithoutErrors(XmlDocument document)
		{
			var protocolRootElement = document.CreateElement("Положительный_протокол");
			document.AppendChild(protocolRootElement);
			return document;
		}

		private LoadResult LoadFile(StreamReader reader, SchemaStore schemaStore, Settings settings)
		{
			var scaner = ScanerText.makeScaner("TelnoVik.GARLENOR.DOM.ScanerAllForms", reader);
			var tokenList = new TokenBuffer(scaner);
			var schemaFactory = schemaStore.GetSchemaFactory(tokenList, settings);
			return Loader.Load(tokenList, schemaFactory, settings, false, false, Category.Common);
		}
	}
}
