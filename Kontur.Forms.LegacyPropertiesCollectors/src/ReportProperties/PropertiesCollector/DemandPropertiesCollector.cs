/*
 * Collects demand-document properties from the requisite reader: the ИдФайл value, the INN and KPP
 * that DemandHelper.ParseIdFile derives from it, and the reporting year and period code. The
 * presentation type is reported as Fuf.
 */
using System;

using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers;
using Kontur.FormsClassification.Core;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    public class DemandPropertiesCollector : XmlPropertiesCollector
    {
        public DemandPropertiesCollector(int gfv, IClassificationSnapshot clsClassificationSnapshot) : base(gfv, clsClassificationSnapshot)
        {
        }

        /// <summary>
        /// Overrides the inherited presentation type for this collector.
        /// </summary>
        public override LegacyPresentationType Type
        {
            get => LegacyPresentationType.Fuf;
        }

        protected override void Collect(XmlRequisiteReaderLegacy reader)
        {
            var idFileValue = reader.Read("ИдФайл");

            string inn;
            string kpp;
            DemandHelper.ParseIdFile(idFileValue, out inn, out kpp);

            // ИдФайл is stored unchanged, alongside the values derived from it.
            AddProperty("ИдФайл", idFileValue);
            AddProperty("INN", inn);
            AddProperty("KPP", kpp);

            AddProperty("AccountingYear", reader.Read("ОтчетГод"));
            AddProperty("PeriodCode", reader.Read("Период"));
        }
    }
}
