/*
 * Maps statistic node names to source node names, using an XML dictionary embedded in the assembly
 * that is loaded once per instance.
 */
using System;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
	internal class Resolver
	{
		private readonly XmlDocument dictionaryDocument;

	    public Resolver()
		{
			dictionaryDocument = new XmlDocument();
			dictionaryDocument.Load(GetType().Assembly.GetManifestResourceStream("TelnoVik.GARLENOR.DOM.Walks.FillerStatistic.Dictionary.xml"));
		}

		public string Resolve(string statName)
		{
			var node = (XmlElement)dictionaryDocument.DocumentElement.SelectSingleNode("//node[@statName='" + statName + "']");
            if (node == null) 
                throw new InvalidOperationException("Значение " + statName + " не найдено в словаре");
            // Unknown names throw. A matching node without a bookkeepingName attribute yields "",
            // which FillerStatistic treats as no mapping.
            return node.GetAttribute("bookkeepingName");
        }
	}
}
