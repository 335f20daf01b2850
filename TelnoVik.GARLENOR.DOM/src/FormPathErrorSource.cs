/*
 * Adds a form path and its display name to a description-only source and writes all three values
 * as child elements. The XML constructor reads back what SerializeInternalData writes, so the
 * element names must match in both places.
 */
using System.Xml;
using TelnoVik.GARLENOR.DOM.Helpers;


namespace TelnoVik.GARLENOR.DOM
{
	public class FormPathErrorSource : StringErrorSource
	{
		/// <summary>
		/// A missing Description child passes a null element to the base constructor.
		/// </summary>
		public FormPathErrorSource(XmlElement errorSourceElement)
			: base(errorSourceElement.SelectSingleNode("Description") as XmlElement)
		{
			// Child elements are matched by name and any other element is ignored. If a name
			// repeats, the last one wins.
			foreach(XmlNode node in errorSourceElement.ChildNodes)
			{
				XmlElement xmlElement = node as XmlElement;
				if(xmlElement == null) continue;
				switch(xmlElement.Name)
				{
					case "FromPath":
						FromPath = xmlElement.InnerText;
						break;
					case "FromPathName":
						FromPathName = xmlElement.InnerText;
						break;
				}
			}
		}

		public FormPathErrorSource(string description, string formPath, string formPathName)
			: base(description)
		{
			FromPath = formPath;
			FromPathName = formPathName;
		}

		/// <summary>
		/// Getter-only, so only the constructors can set these two values.
		/// </summary>
		public string FromPath { get; }

		public string FromPathName { get; }

		protected override void SerializeInternalData(XmlElement parentElement)
		{
			XmlDocument document = parentElement.OwnerDocument;
			XmlElement description = document.CreateElement("Description");
			XmlElement fromPath = document.CreateElement("FromPath");
			XmlElement fromPathName = document.CreateElement("FromPathName");
			description.InnerText = Description;
			fromPath.InnerText = FromPath;
			fromPathName.InnerText = FromPathName;
			parentElement.AppendChild(description);
			parentElement.AppendChild(fromPath);
			parentElement.AppendChild(fromPathName);
		}
	}
}
