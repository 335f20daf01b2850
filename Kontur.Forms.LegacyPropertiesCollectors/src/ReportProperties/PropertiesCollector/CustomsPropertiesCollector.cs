/*
 * Collects one property, DocumentID, from the requisite reader and adds nothing else.
 */
using Kontur.FormsClassification.Core;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    internal class CustomsPropertiesCollector : XmlPropertiesCollector
    {
        public CustomsPropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot) :
            base(gfv, classificationSnapshot)
        {
        }

        protected override void Collect(XmlRequisiteReaderLegacy reader)
        {
            AddProperty("DocumentID", reader.Read("@DocumentID"));
        }
    }
}
