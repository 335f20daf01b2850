/*
 * Runs as a job task that sends the signature for a PFR report protocol. IsActual confirms that
 * the job's document circulation and protocol document still exist. DoExecute builds the
 * abonent-user-organization triple and hands the send to the injected implementation, returning
 * its result.
 */
using System;
using JetBrains.Annotations;
using KE.API;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    /// <summary>
    /// The Obsolete attribute makes the compiler warn at each use of this class; its message calls
    /// this the old PFR mechanism kept for tests.
    /// </summary>
    [Obsolete("Старый механизм получения PFR. Для тестов")]
    public class SendPFRProtocolSignatureTask : Task
    {
        public SendPFRProtocolSignatureTask([NotNull] IDCManager dcManager, ISendPFRProtocolSignatureTaskImpl sendPfrProtocolSignatureTaskImpl)
        {
            if (dcManager == null)
                throw new ArgumentNullException("dcManager");
            this.dcManager = dcManager;
            this.sendPfrProtocolSignatureTaskImpl = sendPfrProtocolSignatureTaskImpl;
        }

        public override bool IsActual(IJob job)
        {
            // The cast throws InvalidCastException for any job that is not an IPersistedDCJob,
            // here and in DoExecute.
            var persistedDcJob = (IPersistedDCJob)job;
            var dc = persistedDcJob.FindDC<IPFRReportDC>(dcManager);
            return base.IsActual(job) && dc != null && dc.FindDocument(persistedDcJob.DocumentId) != null;
        }

        protected override object DoExecute(IJob job)
        {
            var account = job.GetAccount();
            var persistedDcJob = (IPersistedDCJob)job;
            var dc = persistedDcJob.GetDC<IPFRReportDC>(dcManager);
            var organization = dc.PfrOrganization;
            // Abonent and user ids come from the job's account, while the organization id comes
            // from the circulation's PfrOrganization.
            var auo = new AUO(account.AbonentId, account.UserId, organization.OrganizationId);
            return sendPfrProtocolSignatureTaskImpl.Execute(account, dc, persistedDcJob.DocumentId, auo);
        }

        [NotNull] private readonly IDCManager dcManager;
        private readonly ISendPFRProtocolSignatureTaskImpl sendPfrProtocolSignatureTaskImpl;
    }
}
