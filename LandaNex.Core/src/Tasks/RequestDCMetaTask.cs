/*
 * Fetches meta entries for a job's DC from a meta service created for the DC's account, and saves
 * only the requested names that the service returned.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.DCMetaService;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class RequestDCMetaTask : Task
    {
        public RequestDCMetaTask(IDCMetaInfosManager dcMetaInfosManager, IDCManager dcManager,
                                 IDCMetaServiceFactory dcMetaServiceFactory)
        {
            this.dcMetaInfosManager = dcMetaInfosManager;
            this.dcManager = dcManager;
            this.dcMetaServiceFactory = dcMetaServiceFactory;
        }

        protected override object DoExecute(IJob job)
        {
            // The job must be an IDCJob; any other job makes this cast throw InvalidCastException.
            var idcJob = (IDCJob)job;
            var dc = dcManager.GetDC(idcJob.DCId);
            var account = dc.GetAccount();
            var dcMetaInfos = dcMetaServiceFactory.Create(account).Get(dc);
            foreach (var metaName in requestedMetaNames)
            {
                DCMetaInfo metaInfo;
                // A requested name the service did not return is skipped without error.
                if (dcMetaInfos.TryGetValue(metaName, out metaInfo))
                    dcMetaInfosManager.Save(metaInfo);
            }
            return null;
        }

        private readonly IDCMetaInfosManager dcMetaInfosManager;
        private readonly IDCManager dcManager;
        private readonly IDCMetaServiceFactory dcMetaServiceFactory;
        /// <summary>
        /// Only names in this array are saved; any other entries returned by the service are
        /// ignored.
        /// </summary>
        private readonly string[] requestedMetaNames = new[] {"UserFullname"};
    }
}
