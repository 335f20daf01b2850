/*
 * Adds a single property, "receiveDateTime", for FNS ION request acknowledgement documents. Its
 * value is read directly from the document's ReceiveDateTime through the base class's delegate
 * registration.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    [UsedImplicitly]
    public class FnsIonRequestAcknowledgementDocumentPropertiesExtractor : BaseDocumentPropertyExtractor<FnsIonRequestAcknowledgementDocument>
    {
        public FnsIonRequestAcknowledgementDocumentPropertiesExtractor()
        {
            RegisterDelegate("receiveDateTime", d => d.ReceiveDateTime);
        }
    }
}
