/*
 * Collects properties from FST reports. It takes IDPol and the corrected file name from ИдФайл,
 * reads the payer INN from either ПЮЛ or ПФЛ together with KPP, and reads correction, year and
 * period values for the report properties.
 */
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.DataLoad;
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers;
using Kontur.FormsClassification.Core;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    public class FstPropertiesCollector : XmlPropertiesCollector
    {
        public FstPropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot)
            : base(gfv, classificationSnapshot)
        {
            helper = new FstHelper(classificationSnapshot);
        }

        protected override void Collect(XmlRequisiteReaderLegacy reader)
        {
            AddPropertiesFromIdFile(reader);
            // Both payer nodes are read through an ИННЮЛ attribute, and no payer name is supplied.
            AddPayerProperties(reader.Read("ПЮЛ@ИННЮЛ"), reader.Read("ПФЛ@ИННЮЛ"), reader.Read("КПП"), null);
            AddReportProperties(reader.Read("НомКорр"), reader.Read("ОтчетГод"), reader.Read("Период"));
        }


        protected void AddPropertiesFromIdFile(XmlRequisiteReaderLegacy reader)
        {
            string idPol, correctFileName;
            // FstHelper.ParseIdFile yields only the recipient and the corrected file name, unlike
            // the FNS parser, which yields seven parts.
            FstHelper.ParseIdFile(reader.Read("ИдФайл"), out idPol, out correctFileName);

            AddProperty("CorrectFileName", correctFileName);
            AddProperty("IDPol", idPol);
        }

    }
}
