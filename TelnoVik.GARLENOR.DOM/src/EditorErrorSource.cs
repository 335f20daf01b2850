/*
 * Extends the plain description source with an editor path and an optional set of used argument
 * names, and round-trips both through XML. ErrorSource.Deserialize reaches the XML constructor
 * through reflection, and that constructor reads the Description, EditorPath and UsedArguments
 * child elements. SerializeInternalData writes the same elements back, so the two must stay in
 * step. A null argument set and an empty one stay distinct, both in the XML and in equality.
 */
using System.Collections.Generic;
using System.Xml;
using TelnoVik.GARLENOR.DOM.Helpers;
using Maybe = TelnoVik.GARLENOR.DOM.Helpers.Maybe;


namespace TelnoVik.GARLENOR.DOM
{
	public class EditorErrorSource : StringErrorSource
	{
		public EditorErrorSource(XmlElement errorSourceElement)
			: base(errorSourceElement.SelectSingleNode("Description") as XmlElement)
		{
			EditorPath = Maybe.Return(errorSourceElement.SelectSingleNode("EditorPath"), node => node.InnerText);
			// UsedArguments stays null when there is no UsedArguments element. An element with no
			// UsedArgument children gives an empty set, and repeated argument names collapse into
			// one entry.
			UsedArguments = null;
			XmlNode usedArgumentsNode = errorSourceElement.SelectSingleNode("UsedArguments");
			if(usedArgumentsNode == null)
				return;
			UsedArguments = new HashSet<string>();
			XmlNodeList argumentsList = usedArgumentsNode.SelectNodes("UsedArgument");
			if(argumentsList == null)
				return;
			foreach(XmlNode node in argumentsList)
				UsedArguments.Add(node.InnerText);
		}


		/// <summary>
		/// Stores the caller's set itself, so later changes to that set show through this source,
		/// its equality and its hash.
		/// </summary>
		public EditorErrorSource(string description, string editorPath, HashSet<string> usedArguments = null)
			: base(description)
		{
			EditorPath = editorPath;
			UsedArguments = usedArguments;
		}

		public string EditorPath { get; set; }
		public HashSet<string> UsedArguments { get; set; }

		public EditorErrorSource()
		{
		}

		/// <summary>
		/// Description and EditorPath are always written. The argument list is appended only when
		/// the set is non-null, after those two elements.
		/// </summary>
		protected override void SerializeInternalData(XmlElement parentElement)
		{
			XmlDocument document = parentElement.OwnerDocument;
			XmlElement description = document.CreateElement("Description");
			XmlElement editorPath = document.CreateElement("EditorPath");
			description.InnerText = Description;
			editorPath.InnerText = EditorPath;
			parentElement.AppendChild(description);
			parentElement.AppendChild(editorPath);
			// A null set writes no UsedArguments element, and the XML constructor reads that back
			// as null. HashSet enumeration order is unspecified, so the order of the UsedArgument
			// elements may vary.
			if(UsedArguments == null)
				return;
			XmlElement usedArguments = document.CreateElement("UsedArguments");
			foreach(string argument in UsedArguments)
			{
				XmlElement usedArgument = document.CreateElement("UsedArgument");
				usedArgument.InnerText = argument;
				usedArguments.AppendChild(usedArgument);
			}
			parentElement.AppendChild(usedArguments);
		}

		#region Equality members

		public override bool Equals(object obj)
		{
			if(ReferenceEquals(null, obj)) return false;
			if(ReferenceEquals(this, obj)) return true;
			EditorErrorSource valueObject = obj as EditorErrorSource;
			return (valueObject != null) && Equals(valueObject);
		}

		public bool Equals(EditorErrorSource other)
		{
			if(ReferenceEquals(null, other)) return false;
			if(ReferenceEquals(this, other)) return true;
			// The sets are compared by content, and GetHashCode uses only the set's element count.
			return Equals(other.Description, Description) && Equals(other.EditorPath, EditorPath) &&
				(other.UsedArguments == null ? UsedArguments == null : UsedArguments != null && other.UsedArguments.SetEquals(UsedArguments));
		}

		/// <summary>
		/// Example: sets {a, b} and {b, a} are equal by SetEquals and both add 2 here, so sources
		/// that differ only in set order hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return (Description != null ? Description.GetHashCode() : 0) +
				(EditorPath != null ? EditorPath.GetHashCode() : 0) +
				(UsedArguments != null ? UsedArguments.Count : 0);
		}

		#endregion
	}
}
