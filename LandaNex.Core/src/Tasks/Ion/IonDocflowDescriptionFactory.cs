/*
 * Builds the docflow description for an ION circulation from its request document after the
 * formats getter has turned it into a LandaNexIonDocument.
 */
using KE.API.TransportObjects.DocflowDescriptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    public class IonDocflowDescriptionFactory : IDocflowDescriptionFactory<IonDocflowDescription, IFnsIonDC>
    {
        public IonDocflowDescriptionFactory(IFormatsDocumentGetter formatsDocumentGetter)
        {
            this.formatsDocumentGetter = formatsDocumentGetter;
        }

        /// <summary>
        /// The cast assumes the parsed request is always a LandaNexIonDocument; any other format
        /// throws InvalidCastException.
        /// </summary>
        public IonDocflowDescription CreateDescription(IFnsIonDC dc)
        {
            var requestDocument = dc.GetRequest();
            var ionDocument = (LandaNexIonDocument)formatsDocumentGetter.Get(requestDocument, false);
            // The IFNS code becomes FinalRecipient and the MRI code becomes Recipient. Gfv is
            // copied as is, and ServiceId is converted to its string form for ServiceCode.
            return new IonDocflowDescription
                {
                    FinalRecipient = ionDocument.IfnsCode,
                    Recipient = ionDocument.MriCode,
                    GFV = ionDocument.Gfv,
                    ServiceCode = ionDocument.ServiceId.ToString()
                };
        }

        private readonly IFormatsDocumentGetter formatsDocumentGetter;
    }
}
