/*
 * Collects payer fields, report period fields and a built file name for a report through the
 * requisite reader, with RarHelper as the helper.
 */
namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers;
    using Kontur.FormsClassification.Core;

    internal class RarPropertiesCollector : XmlPropertiesCollector
    {
        public RarPropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot)
            : base(gfv, classificationSnapshot)
        {
            helper = new RarHelper(classificationSnapshot);
        }

        protected override void Collect(XmlRequisiteReaderLegacy reader)
        {
            // Payer properties are offered twice: first from Реквизиты with no individual INN,
            // then from ЮЛ and ФЛ. Which offer wins is decided inside AddPayerProperties.
            AddPayerProperties(
                reader.Read("Реквизиты@ИННЮЛ"),
                null,
                reader.Read("Реквизиты@КППЮЛ"));
            AddPayerProperties(
                reader.Read("ЮЛ@ИННЮЛ"),
                reader.Read("ФЛ@ИННФЛ"),
                reader.Read("ЮЛ@КППЮЛ"));
            // A missing НомерКорр is passed on as "0".
            AddReportProperties(
                reader.Read("НомерКорр") ?? "0",
                reader.Read("ГодПериодОтч"),
                reader.Read("ПризПериодОтч"));

            // properties["INN"] is read after both payer calls, so the file name uses whatever INN
            // they stored, or null if they stored none.
            AddProperty(
                "CorrectFileName",
                RarHelper.BuildCorrectFileName(
                    reader.Read("НомФорм"),
                    properties["INN"],
                    reader.Read("ПризПериодОтч"),
                    reader.Read("ГодПериодОтч"),
                    reader.Read("Файл@ДатаДок")));
        }
    }
}
