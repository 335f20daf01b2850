/*
 * Loads formats-properties XML from a stream and splits it into a FormatPropertiesContainer. The
 * properties, conversions and bindings sections each become their own set. Every other child of
 * the root formats element becomes a NamedSet named after its local name. All elements are matched
 * in the "formats-properties.xsd" namespace through the fp prefix.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Kontur.FormsClassification.Core.Tools;

namespace Kontur.FormsClassification.FormatsProperties
{
	internal class FormatsPropertiesReader
	{
		public static FormatPropertiesContainer ReadAll(Stream stream)
		{
			var document = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched while the document
			// loads.
			document.XmlResolver = null;
			var nsmgr = new XmlNamespaceManager(document.NameTable);
			nsmgr.AddNamespace("fp", "formats-properties.xsd");
			document.Load(stream.SeekToOrigin());
			var xmlNodeList = document.SelectNodes("/fp:formats/fp:*[local-name()!='bindings' and local-name() != 'conversions' and local-name() != 'properties']", nsmgr) ?? throw new Exception("Invalid XML");
			var namesSets = xmlNodeList.Cast<XmlElement>().Select(element => new NamedSet(element)).ToList();
			// The // search takes the first matching element anywhere in the document; if there is
			// none, null is passed to the set's constructor.
			var properties = new FormatPropertiesSet(document.SelectSingleNode("//fp:properties", nsmgr) as XmlElement);
			var conversions = new PropertyConversionsSet(document.SelectSingleNode("//fp:conversions", nsmgr) as XmlElement);
			var bindings = new FormatBindingsSet(document.SelectSingleNode("//fp:bindings", nsmgr) as XmlElement);
			return new FormatPropertiesContainer(properties, conversions, bindings, namesSets);
		}
	}
}
