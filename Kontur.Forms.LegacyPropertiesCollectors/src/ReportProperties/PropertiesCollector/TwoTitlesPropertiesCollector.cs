/*
 * Extends the F5 collection with the file id of the seller's title and a NeedSecondTitle flag,
 * decided from the form's group and format in the classification snapshot together with the
 * document's Функция attribute.
 */
using Kontur.FormsClassification.Core;
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.DataLoad;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
	public class TwoTitlesPropertiesCollector : F5PropertiesCollector
	{
		public TwoTitlesPropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot) : base(gfv, classificationSnapshot)
		{
		}

		protected override void Collect(XmlRequisiteReaderLegacy reader)
		{
			base.Collect(reader);

			var form = classificationSnapshot.Classification.GetForm(gfv);
			// The first of these locations that holds a value is used; if none does, the property
			// gets null.
			AddProperty("sellerTitleFileId", reader.Read("СвАктИ/ИдАктИ@ИдФайлАктИ") ?? reader.Read("Документ/ИдДокПРУИсп@ИдФайлИнфИсп") ?? reader.Read("Документ/ИдТНО@ИдФайлТН") ?? reader.Read("Документ/ИдДокПТПр@ИдФайлИнфПр") ?? reader.Read("ИнфПок/ИдИнфПрод@ИдФайлИнфПр"));
			var docType = reader.Read("Документ@Функция");
			// Format 266 with СЧФ and format 268 with КСЧФ, both in group 1, end here without
			// NeedSecondTitle; any other combination sets it.
			if ((form.GroupId == 1 && form.FormatId == 266 && docType == "СЧФ") ||
				(form.GroupId == 1 && form.FormatId == 268 && docType == "КСЧФ"))
			{
				return;
			}
			AddProperty("NeedSecondTitle", "true");
		}
	}
}
