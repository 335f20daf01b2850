/*
 * Adapts the shared simple-circulation check to information-request circulations. The base class
 * receives the async checker, the result retriever, the woodpecker and the metrics sender. This
 * class adds only one step: fetching a check task from the service by its link. That fetch is
 * wrapped in the service exception detector.
 */
using KE.API.ExternDocflowServiceV2;
using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Checking;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    public class CheckIonApiV2TaskImpl : CheckSimpleDCApiTaskImpl<IFnsIonDC>, ICheckIonApiV2TaskImpl
    {
        /// <summary>
        /// Every dependency except the exception detector goes straight to the base class; the
        /// detector is kept here only for RequestCheckTask.
        /// </summary>
        public CheckIonApiV2TaskImpl(IDCAsyncChecker<IFnsIonDC> asyncChecker, IFns534IonCheckResultRetriever checkResultRetriever, IApiServiceExceptionDetector serviceExceptionDetector, ICheckTaskWoodpecker checkTaskWoodpecker, ICheckDCMetricsSender metricsSender)
            : base(asyncChecker, checkResultRetriever, checkTaskWoodpecker, metricsSender)
        {
            this.serviceExceptionDetector = serviceExceptionDetector;
        }

        /// <summary>
        /// Every check-task request is run through the exception detector with the circulation's
        /// organization, so service errors are classified against that organization.
        /// </summary>
        protected override CheckTask RequestCheckTask(IExternDocflowApiV2Checker docflowChecker, string taskLinkHref, IFnsIonDC dc)
        {
            // The fetch is passed as a lambda so the detector itself makes the call and sees any
            // exception the service throws.
            return serviceExceptionDetector.Run(() => docflowChecker.GetCheckTaskByTaskLinkHref(taskLinkHref), dc.Organization);
        }
        private readonly IApiServiceExceptionDetector serviceExceptionDetector;
    }
}
