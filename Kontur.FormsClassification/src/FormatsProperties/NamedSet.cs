/*
 * A set of SetItem entries with a name, taken from the XML element's local name or passed to the
 * constructor.
 */
using System.Collections.Generic;
using System.Xml;

namespace Kontur.FormsClassification.FormatsProperties
{
	public class NamedSet : SetOfExtendableSets<SetItem>
	{
		public NamedSet(XmlElement element) : base(element)
		{
			Name = element.LocalName;
		}

		public NamedSet(List<ExtendableSet<SetItem>> sets, string name) : base(sets)
		{
			Name = name;
		}

		public string Name { get; }
	}
}
