/*
 * Keeps errors in a List<Error>, converts the list to and from XML, and offers factory helpers for
 * single-error logs. Deserialize finds the errors root, and the private constructor turns each of
 * its child elements into an Error, dropping any that Error.Deserialize rejects. Serialize hands
 * the work to the representor obtained from XmlSerializationFactory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TelnoVik.GARLENOR.DOM.Helpers;


namespace TelnoVik.GARLENOR.DOM
{
	[Serializable]
	public class ErrorLog : List<Error>
	{
		public ErrorLog()
		{
		}

		public ErrorLog(IEnumerable<Error> errorLog)
			: base(errorLog)
		{
		}

		#region Serialize

		private ErrorLog(XmlNode errorLogElement)
		{
			// Error.Deserialize returns null for elements not named error, and the Where filter
			// keeps those nulls out of the list.
			Maybe.Do(errorLogElement.SelectNodes("*"), nodes => AddRange(nodes.Cast<XmlElement>().Select(Error.Deserialize).Where(e => e != null)));
		}

		public GroupByLevelSet CreateGroupByLevelSet()
		{
			return new GroupByLevelSet(this);
		}

		public XmlDocument Serialize()
		{
			XmlDocument output = new XmlDocument();
			new XmlSerializationFactory().GetErrorLogXmlRepresentor().GetXmlRepresentation(this, output);
			return output;
		}

		/// <summary>
		/// Формирует лог на основе xml-документа.
		/// </summary>
		/// <param name="errorLogDocument">xml-документ лога.</param>
		/// <returns>Типизированный лог.</returns>
		public static ErrorLog Deserialize(XmlDocument errorLogDocument)
		{
			// The path is relative to the document node, so only a document element named errors
			// is matched.
			return Maybe.Return(errorLogDocument.SelectSingleNode("errors"), e => new ErrorLog(e));
		}

		#endregion

		#region static methods

		public static ErrorLog NewLogWithError(string errorSource, string errorMessage, ErrorType type = null, string id = null, string tags = null)
		{
			return new ErrorLog
				{
					NewError(errorSource, errorMessage, type, id, tags)
				};
		}

		/// <summary>
		/// A null type becomes Unknown inside the Error constructor. Justification stays null and
		/// success stays false.
		/// </summary>
		public static Error NewError(string errorSource, string errorMessage, ErrorType type = null, string id = null, string tags = null)
		{
			return new Error(errorMessage, new StringErrorSource(errorSource), ErrorLevel.Error, type, id, tags);
		}

		public static Error NewWarning(string errorSource, string errorMessage, ErrorType type = null, string id = null, string tags = null)
		{
			return new Error(errorMessage, new StringErrorSource(errorSource), ErrorLevel.Warning, type, id, tags);
		}

		#endregion
	}
}
