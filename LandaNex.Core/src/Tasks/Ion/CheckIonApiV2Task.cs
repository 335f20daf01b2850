/*
 * Runs the V2 external-API check of an FNS ION document circulation. DoExecute turns the job into
 * its IFnsIonDC through the injected manager and takes the job's account. It builds a docflow
 * checker from a V2 service for that account, passes all three to the injected implementation and
 * returns its result unchanged. The job must implement IDCJob, or the cast throws
 * InvalidCastException.
 */
using KE.API.ExternDocflowServiceV2;
using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    public class CheckIonApiV2Task : Task
    {
        public CheckIonApiV2Task(IWebTransportFactory webTransportFactory, IFnsIonManager dcManager, ICheckIonApiV2TaskImpl checkIonApiV2TaskImpl)
        {
            this.webTransportFactory = webTransportFactory;
            this.dcManager = dcManager;
            this.checkIonApiV2TaskImpl = checkIonApiV2TaskImpl;
        }

        protected override object DoExecute(IJob job)
        {
            var dc = ((IDCJob)job).GetDC<IFnsIonDC>(dcManager);
            var account = job.GetAccount();
            // The factory is asked for a new V2 service on every execution, bound to the job's
            // account.
            var docflowChecker = webTransportFactory.CreateExternApiV2Service(account).Fns534IonDocflowChecker;
            return checkIonApiV2TaskImpl.DoExecute(dc, account, docflowChecker);
        }

        private readonly IWebTransportFactory webTransportFactory;
        private readonly IFnsIonManager dcManager;
        private readonly ICheckIonApiV2TaskImpl checkIonApiV2TaskImpl;
    }

}
