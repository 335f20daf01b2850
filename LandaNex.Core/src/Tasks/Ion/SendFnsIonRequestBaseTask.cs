/*
 * The shared task that sends an ION request. It resolves the account and the circulation, rejects
 * a circulation without an inspection and checks the MRI code. Only then does it hand over to
 * requestTaskImpl, whose return value becomes the task result.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    internal class SendFnsIonRequestBaseTask : Task
    {
        public SendFnsIonRequestBaseTask(
            IDCManager dcManager,
            ISendFnsIon534RequestTaskImpl requestTaskImpl,
            IIonMriCodeChecker ionMriCodeChecker)
        {
            this.dcManager = dcManager;
            this.requestTaskImpl = requestTaskImpl;
            this.ionMriCodeChecker = ionMriCodeChecker;
        }

        protected override object DoExecute(IJob job)
        {
            var account = job.GetAccount();
            // The job is cast to IDCJob to reach the circulation; any other job type throws
            // InvalidCastException.
            var task = (IDCJob)job;
            var dc = task.GetDC<IFnsIonDC>(dcManager);

            // A missing inspection throws FnsIonRequestMissingInspectionException before the MRI
            // check or any send attempt.
            if (dc.Inspection == null)
            {
                throw new FnsIonRequestMissingInspectionException(dc);
            }

            CheckParsedRequestInfo(account, dc);

            return requestTaskImpl.Execute(account, dc);
        }

        private void CheckParsedRequestInfo(IAccount account, IFnsIonDC dc)
        {
            ionMriCodeChecker.CheckMriCode(account, dc);
        }

        /// <summary>
        /// It is protected so that SendAutoFnsIonRequestTask can load the circulation itself before
        /// calling this base.
        /// </summary>
        protected readonly IDCManager dcManager;
        private readonly ISendFnsIon534RequestTaskImpl requestTaskImpl;
        private readonly IIonMriCodeChecker ionMriCodeChecker;
    }
}
