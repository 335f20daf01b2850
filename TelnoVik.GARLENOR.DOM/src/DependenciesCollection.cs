/*
 * Reads a schema element's dependency declarations: the xpath attribute of each depend-on child
 * and each effect-to child, kept in document order in two arrays.
 */
using System.Collections;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
	public class DependenciesCollection
	{
		private readonly string[] dependsOn;
		private readonly string[] effectsTo;

		public DependenciesCollection(XmlElement schemaXmlElement)
		{
			var allDepends = new ArrayList();
			foreach (XmlElement dependOn in schemaXmlElement.SelectNodes("depend-on"))
				allDepends.Add(dependOn.GetAttribute("xpath"));
			dependsOn = (string[])allDepends.ToArray(typeof (string));

			var allEffectsTo = new ArrayList();
			foreach (XmlElement effectTo in schemaXmlElement.SelectNodes("effect-to"))
				allEffectsTo.Add(effectTo.GetAttribute("xpath"));
			effectsTo = (string[])allEffectsTo.ToArray(typeof (string));
		}

		public string[] DependsOn
		{
			// A clone is returned so callers cannot alter the stored arrays. With no matching
			// children both arrays are empty.
			get { return (string[])dependsOn.Clone(); }
		}

		public string[] EffectsTo
		{
			get { return (string[])effectsTo.Clone(); }
		}
	}
}
