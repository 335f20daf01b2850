/*
 * Runs check-result loading for one job. It resolves the FNS-534 report DC through the job and the
 * DC manager, passes both to the retriever's LoadAndSave, and returns the DC as the task result.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534
{
    internal class RequestFnsCheckResultTask : Task
    {
        public RequestFnsCheckResultTask(IFns534ReportCheckResultRetriever fnsCheckResultRetriever, IDCManager dcManager)
        {
            this.fnsCheckResultRetriever = fnsCheckResultRetriever;
            this.dcManager = dcManager;
        }

        /// <summary>
        /// The job must be both an IDCJob and a RequestFnsCheckResultJob. Otherwise one of the two
        /// casts throws InvalidCastException.
        /// </summary>
        protected override Object DoExecute(IJob job)
        {
            var dc = ((IDCJob)job).GetDC<IFns534ReportDC>(dcManager);
            fnsCheckResultRetriever.LoadAndSave(dc, (RequestFnsCheckResultJob)job);
            return dc;
        }

        private readonly IFns534ReportCheckResultRetriever fnsCheckResultRetriever;
        private readonly IDCManager dcManager;
    }
}
