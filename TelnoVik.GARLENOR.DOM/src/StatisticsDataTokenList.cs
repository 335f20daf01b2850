/*
 * Loads each req child's name and value attributes into the token values.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
	public class StatisticsDataTokenList : DataTokenList
	{
		public StatisticsDataTokenList(XmlElement formRequisitiesElement)
		{
			foreach (XmlElement childNode in formRequisitiesElement.SelectNodes("req"))
				tokenValues[childNode.GetAttribute("name")] = childNode.GetAttribute("value");
		}
	}
}
