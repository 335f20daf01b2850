/*
 * Reads an operator date-confirmation XML document and extracts two values, the send date-time and
 * the recipient identifier, into a ParsedStatReportConfirmation. The IData overload opens a
 * stream, passes it to the stream overload and disposes it once parsing returns. The stream
 * overload builds one XPath navigator, and both extractors query that same navigator. Any
 * exception while loading, querying or building the result is logged, and the method then returns
 * a result with both fields null, so a malformed document does not surface as an exception.
 */
using System;
using System.IO;
using System.Xml.XPath;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
	public class StatReportDCDateConfirmationParser : IStatReportDCDateConfirmationParser
	{
		public ParsedStatReportConfirmation Parse(IData content)
		{
			if (content == null) throw new ArgumentNullException("content");
			using (Stream stream = content.GetStream())
				return Parse(stream);
		}

		[Obsolete("This used by DC.API V1 mechanism. Use StatReportDateConfirmationDocument.GetContentParser(). Only for StatReportTransactionsReceiving_Test")]
		public ParsedStatReportConfirmation Parse(Stream content)
		{
			if (content == null)
				throw new ArgumentNullException("content");
			try
			{
				XPathNavigator documentNavigator = CreateXPathNavigator(content);
				DateTime? sendDateTime = ExtractSendDateTime(documentNavigator);
				string inspectionCode = ExtractInspectionCode(documentNavigator);
				return new ParsedStatReportConfirmation(inspectionCode, sendDateTime);
			}
			catch (Exception exception)
			{
				log.Error("Error when parse DateConfirmationDocument", exception);
			}
			// Reached only after the catch has logged a failure, so both fields are null here.
			return new ParsedStatReportConfirmation(null, null);
		}

		private DateTime? ExtractSendDateTime(XPathNavigator documentNavigator)
		{
			XPathNavigator sendDateTimeElement = documentNavigator.SelectSingleNode("/подтверждениеОператора/датаВремяОтправки");
			if (sendDateTimeElement == null)
				return null;
			DateTime result;
			// DateTime.TryParse without a culture argument uses the current culture's rules. Text
			// that fails to parse yields null, the same as a missing element.
			if (DateTime.TryParse(sendDateTimeElement.Value, out result))
				return result;
			return null;
		}

		private string ExtractInspectionCode(XPathNavigator documentNavigator)
		{
			XPathNavigator inspectionCodeNode = documentNavigator.SelectSingleNode("/подтверждениеОператора/посылка/получатель/идентификатор");
			if (inspectionCodeNode != null)
				return inspectionCodeNode.Value;
			return null;
		}

		private XPathNavigator CreateXPathNavigator(Stream content)
		{
			var xpathDocument = new XPathDocument(content);
			return xpathDocument.CreateNavigator();
		}

		private static readonly ILog log = LogManager.GetLogger("");
	}
}
