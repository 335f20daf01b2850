/*
 * Wraps a properties XML element as named sets of FormatProperty items, and reads or writes their
 * values in a given XmlDocument. Each lookup gets a set's items from the base class's GetSetItems
 * and picks a property by its lowercase name. A missing set or property gives null, an empty
 * dictionary, or a write that does nothing.
 */
using System.Collections.Generic;
using System.Xml;

namespace Kontur.FormsClassification.FormatsProperties
{
	public class FormatPropertiesSet : SetOfExtendableSets<FormatProperty>
	{
		public FormatPropertiesSet(XmlElement element) : base(element)
		{
		}

		public string ReadProperty(XmlDocument document, string setName, PropertyEnum property)
		{
			var p = GetProperty(setName, property);
			return p == null ? null : p.Read(document);
		}

		/// <summary>
		/// If two items in a set share a name, the later item's value replaces the earlier one in
		/// the dictionary.
		/// </summary>
		public Dictionary<string, string> ReadAllProperties(XmlDocument document, string setName)
		{
			var result = new Dictionary<string, string>();
			var items = GetSetItems(setName);
			if (items != null)
				foreach (var p in items)
					result[p.Name] = p.Read(document);
			return result;
		}

		public void WriteProperty(XmlDocument document, string setName, PropertyEnum property, string propertyValue)
		{
			var p = GetProperty(setName, property);
			if (p != null)
				p.Write(document, propertyValue);
		}

		public void WriteAllProperties(XmlDocument document, string setName, Dictionary<string, string> propertiesValues)
		{
			var items = GetSetItems(setName);
			if (items == null)
				return;
			// Only properties whose names are keys in the dictionary are written; extra keys are
			// ignored.
			foreach (var p in items)
				if (propertiesValues.ContainsKey(p.Name))
					p.Write(document, propertiesValues[p.Name]);
		}

		public FormatProperty GetProperty(string setName, PropertyEnum property)
		{
			// Example: PropertyEnum.Code becomes "code", so property names in the set must be
			// lowercase to match.
			var propertyName = property.ToString().ToLower();
			return GetProperty(setName, propertyName);
		}

		public FormatProperty GetProperty(string setName, string propertyName)
		{
			var items = GetSetItems(setName);
			// FindLast means that when names repeat, the last item in the set is the one used.
			return items == null ? null : items.FindLast(p => p.Name == propertyName);
		}
	}
}
