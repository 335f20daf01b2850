/*
 * Reads an XML protocol's content and classifies it by the ПрУточ and РегНом attributes of
 * ОбщСвУвед. Content that is not XML, and malformed XML, both classify as NonFormal.
 */
using System.IO;
using System.Xml;
using System.Xml.XPath;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport
{
	internal class ProtocolResultParser
	{
		public ProtocolResult GetProtocolStatus([NotNull] Protocol protocol)
		{
			if(protocol.ContentType == ContentType.Xml)
			{
				try
				{
					using(Stream stream = protocol.GetContentStream())
					using(XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings {DtdProcessing = DtdProcessing.Ignore, XmlResolver = null}))
					{
						var doc = new XPathDocument(reader);
						XPathNavigator nav = doc.CreateNavigator();
						// ПрУточ '1' with a positive РегНом is Positive. ПрУточ '1' with a missing
						// or zero РегНом falls through to NonFormal, because number() of a missing
						// attribute is NaN, which is not greater than 0.
						if((bool)nav.Evaluate("/Файл/Документ/СведУвед/ОбщСвУвед/@ПрУточ = '1' and number(/Файл/Документ/СведУвед/ОбщСвУвед/@РегНом) > 0"))
							return ProtocolResult.Positive;
						if((bool)nav.Evaluate("/Файл/Документ/СведУвед/ОбщСвУвед/@ПрУточ = '2'"))
						{
							// Under ПрУточ '2', a РегНом above zero gives PositiveWithWarnings;
							// otherwise the result is Negative.
							if((bool)nav.Evaluate("number(/Файл/Документ/СведУвед/ОбщСвУвед/@РегНом) > 0"))
								return ProtocolResult.PositiveWithWarnings;
							return ProtocolResult.Negative;
						}
						return ProtocolResult.NonFormal;
					}
				}
				catch(XmlException)
				{
					return ProtocolResult.NonFormal;
				}
			}
			return ProtocolResult.NonFormal;
		}
	}
}
