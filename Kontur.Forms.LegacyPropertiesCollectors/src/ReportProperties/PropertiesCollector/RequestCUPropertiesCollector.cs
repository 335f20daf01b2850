/*
 * Collects report properties for one request format from its XML requisites: the id-file data,
 * payer, tax authority code, document number, year, date, correction flag and signer, plus a flag
 * taken from the classification snapshot rather than from the document.
 */
using Kontur.FormsClassification;
using Kontur.FormsClassification.Core;
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.DataLoad;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
	internal class RequestCUPropertiesCollector : F5PropertiesCollector
	{
		public RequestCUPropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot) : base(gfv, classificationSnapshot)
		{
		}

		protected override void Collect(XmlRequisiteReaderLegacy reader)
		{
			AddPropertiesFromIdFile(reader);
			// Version 106201 keeps payer data in the unsuffixed elements; every other version
			// reads the same fields from their Р-suffixed variants.
			if (gfv == 106201)
				AddPayerProperties(reader.Read("ИдНомПок1"), reader.Read("ИдНомПок1"), reader.Read("КПППок1"), reader.Read("НаимПок1"));
			else
				AddPayerProperties(reader.Read("ИдНомПокР1"), reader.Read("ИдНомПокР1"), reader.Read("КПППокР1"), reader.Read("НаимПокР1"));
			AddProperty("КодНО", reader.Read("КодНО"));
			AddProperty("НомерДокНП", reader.Read("НомерДокНП"));
			AddReportProperties2(null, reader.Read("ОтчетГод"), null, reader.Read(GetDatePath()), GetIsCorrective(reader.Read("ПВДок")), null,
				null);

			AddProperty("fioPodp", reader.ReadFio("Подписант/ФИО", " "));
			AddProperty("prPodp", reader.Read("ПрПодп"));
			// Written as lower-case "true" or "false". It is true only when this version's content
			// type is Parametrised.
			var value = classificationSnapshot.ClassificationTrash.GetContentType(gfv) == ContentType.Parametrised;
			AddProperty("mriCodeProvidedByForm", value.ToString().ToLower());
		}

		/// <summary>
		/// Only ПВДок values "4", "5" and "6" count as corrective; any other value, null included,
		/// gives false.
		/// </summary>
		private static bool GetIsCorrective(string pvDoc)
		{
			return pvDoc == "4" || pvDoc == "5" || pvDoc == "6";
		}
	}
}
