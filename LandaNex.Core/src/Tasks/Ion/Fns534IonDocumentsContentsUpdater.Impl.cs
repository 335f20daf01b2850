/*
 * Adapts the shared documents-contents updater to ION circulations. Construction only forwards the
 * dependencies to the base, and the two overrides name the document types the base should act on:
 * the ION request and the ION warrant.
 */
using KE.API;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    public class Fns534IonDocumentsContentsUpdater : DocumentsContentsUpdater<IFnsIonDC>
    {
        public Fns534IonDocumentsContentsUpdater(IFnsIonManager fnsReportManager,
                                                 IWarrantToDCAssigner warrantToDcAssigner,
                                                 IContentCompressor contentCompressor,
                                                 IFormatsDocumentGetter formatsDocumentGetter)
            : base(fnsReportManager, warrantToDcAssigner, contentCompressor, formatsDocumentGetter)
        {
        }

        public override string[] TargetDocumentTypes
        {
            // A new one-element array is returned on every get, holding only the request URN that
            // Fns534IonAsyncChecker also gives the request document.
            get { return new[] { "urn:document:fns534-ion-request" }; }
        }

        public override string TargetWarrantType
        {
            // The same warrant URN used by the async checker and the result retriever.
            get { return "urn:document:fns534-ion-warrant"; }
        }
    }
}
