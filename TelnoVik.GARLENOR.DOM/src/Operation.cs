/*
 * Base of undoable changes: Do and Undo perform and reverse the change, and LogToXml appends an
 * element named after the runtime type, which subclasses fill through FillXmlDescription.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
	public abstract class Operation
	{
		public abstract void Do();
		public abstract void Undo();

		protected internal void LogToXml(XmlElement xmlElement)
		{
		    XmlElement operationElement = xmlElement.OwnerDocument.CreateElement(GetType().Name);
            xmlElement.AppendChild(operationElement);
            FillXmlDescription(operationElement);
		}

	    protected virtual void FillXmlDescription(XmlElement xmlElement)
	    {
	    }
	}
}
