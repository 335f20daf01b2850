/*
 * Collects properties for form 0409192 with the format-3 base collector and an FnsHelperFormat3,
 * then adds a report description built from the reporting year, the document kind flag and the
 * correction number.
 */
using JetBrains.Annotations;

using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers;
using Kontur.FormsClassification.Core;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    [UsedImplicitly]
    public class Form0409192PropertiesCollector : XmlPropertiesCollectorFormat3
    {
        public Form0409192PropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot) : base(gfv, classificationSnapshot)
        {
            helper = new FnsHelperFormat3(gfv, classificationSnapshot);
        }

        protected override void Collect(XmlRequisiteReaderLegacy reader)
        {
            // ГодПериодОтч is read before the base pass and reused both as the period value and in
            // its description.
            var godPeriodOtch = reader.Read("ГодПериодОтч");
            base.Collect(reader);
            AddReportDescription(godPeriodOtch, BuildPeriodDescription(godPeriodOtch), reader.Read("ПризВидДок"), reader.Read("НомерКорр"));
        }

        /// <summary>
        /// For example, "2023" gives "год 2023", and an absent value gives an empty description.
        /// </summary>
        private static string BuildPeriodDescription(string годПериодОтч) => годПериодОтч != null ? "год " + годПериодОтч : string.Empty;
    }
}
