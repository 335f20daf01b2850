/*
 * Adds accounting-report properties after the inherited reader-based collection runs: three
 * attached-file names and the ОКПО value of СвНП.
 */
using Kontur.FormsClassification.Core;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    public class BuhOtchPropertiesCollector : F5PropertiesCollector
    {
        public BuhOtchPropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot) :
            base(gfv, classificationSnapshot)
        {
        }

        protected override void Collect(XmlRequisiteReaderLegacy reader)
        {
            base.Collect(reader);
            // ПояснЗап is tried first, and Пояснения is read only when that yields null.
            AddProperty("FilenamePZ", reader.Read("ПояснЗап@НаимФайлПЗ") ?? reader.Read("Пояснения@НаимФайлПЗ"));
            AddProperty("FilenameAZ", reader.Read("АудитЗакл@НаимФайлАЗ"));
            AddProperty("FilenameZSHP", reader.Read("ЗаявСХПр@НаимФайлЗСХП"));
            AddProperty("Okpo", reader.Read("СвНП@ОКПО"));
        }
    }
}
