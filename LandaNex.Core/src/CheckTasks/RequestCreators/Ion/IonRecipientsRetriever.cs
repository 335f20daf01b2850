/*
 * Reads the IFNS and MRI recipient codes for the check service from the request document of an FNS
 * ION circulation. It parses that request through the formats document getter.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Ion
{
    public class IonRecipientsRetriever : IIonRecipientsRetriever
    {
        public IonRecipientsRetriever(IFormatsDocumentGetter formatsDocumentGetter)
        {
            if(formatsDocumentGetter != null)
                this.formatsDocumentGetter = formatsDocumentGetter;
        }

        public FnsRecipients GetRecipientsForCheckService(IFnsIonDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            var document = GetValidatedFnsDocument(dc);
            return new FnsRecipients(document.IfnsCode, document.MriCode);
        }

        private LandaNexIonDocument GetValidatedFnsDocument(IFnsIonDC dc)
        {
            // The parsed result is cast directly to LandaNexIonDocument, so a getter result of any
            // other type throws InvalidCastException instead of yielding recipients.
            return (LandaNexIonDocument)formatsDocumentGetter.Get(dc.GetRequest());
        }

        private readonly IFormatsDocumentGetter formatsDocumentGetter;
    }
}
