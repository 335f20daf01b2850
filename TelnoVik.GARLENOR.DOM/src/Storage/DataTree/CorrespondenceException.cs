/*
 * Raised when a data element has no matching node in the schema description. The message names the
 * element's local name, and the element stays available through WrongElement.
 */
using System;

namespace TelnoVik.GARLENOR.DOM.Storage.DataTree
{
	public class CorrespondenceException : Exception
	{
		private readonly DataXmlElement wrongElement;

		/// <summary>
		/// wrongElement is dereferenced while building the message, so a null argument throws
		/// NullReferenceException here.
		/// </summary>
		public CorrespondenceException(DataXmlElement wrongElement) : base("Попытка добавить в данные несуществующий в описании узел '" + wrongElement.LocalName + "'")
		{
			this.wrongElement = wrongElement;
		}

		public DataXmlElement WrongElement
		{
			get { return wrongElement; }
		}
	}
}
