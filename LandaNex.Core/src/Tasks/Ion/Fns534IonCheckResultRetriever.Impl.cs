/*
 * Specializes the shared FNS 534 check-result retriever for ION circulations, passing its five
 * collaborators unchanged to the base and naming only the ION warrant document type.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    public class Fns534IonCheckResultRetriever : Fns534CheckResultRetriever<IFnsIonDC>, IFns534IonCheckResultRetriever
    {
        public Fns534IonCheckResultRetriever(
            IFnsIonManager fnsIonManager,
            IDocumentsContentsUpdater<IFnsIonDC> documentsContentsUpdater,
            ICheckResultsSaver checkResultsSaver,
            ICheckResultsWarrantValidator checkResultsWarrantValidator,
            IDCStatusUpdater<IFnsIonDC> dcStatusUpdater) : base(
            fnsIonManager, documentsContentsUpdater, checkResultsSaver,
            checkResultsWarrantValidator, dcStatusUpdater)
        {
        }

        public override string WarrantDocumentType
        {
            // This is the same URN that Fns534IonAsyncChecker gives the warrant it adds to the
            // check package, and that Fns534IonDocumentsContentsUpdater uses as TargetWarrantType.
            get { return "urn:document:fns534-ion-warrant"; }
        }
    }
}
