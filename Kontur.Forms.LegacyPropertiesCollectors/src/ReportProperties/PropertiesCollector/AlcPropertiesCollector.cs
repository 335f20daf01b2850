/*
 * Collects properties of an XML report. It first stores two values parsed from the file identifier
 * requisite, then passes payer and report requisites read by name to the base methods, with null
 * for the remaining arguments.
 */
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers;
using Kontur.FormsClassification.Core;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
	public class AlcPropertiesCollector : XmlPropertiesCollector
	{
		public AlcPropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot)
			: base(gfv, classificationSnapshot)
		{
			helper = new AlcHelper(classificationSnapshot);
		}

		protected override void Collect(XmlRequisiteReaderLegacy reader)
		{
			AddPropertiesFromIdFile(reader);
			AddPayerProperties(reader.Read("ДЮЛ@ИННЮЛ"), reader.Read("ДФЛ@ИННФЛ"), reader.Read("КПП"), null);
			AddReportProperties(reader.Read("НомКорр"), reader.Read("ОтчетГод"), reader.Read("Период"), null, null, null);
		}

		protected void AddPropertiesFromIdFile(XmlRequisiteReaderLegacy reader)
		{
			string idPolFromId;
			string correctFileNameFromId;
			// ParseIdFile turns the file identifier requisite into two outputs, stored as
			// CorrectFileName and IDPol.
			AlcHelper.ParseIdFile(reader.Read("ИдФайл"), out idPolFromId, out correctFileNameFromId);
			AddProperty("CorrectFileName", correctFileNameFromId);
			AddProperty("IDPol", idPolFromId);
		}
	}
}
