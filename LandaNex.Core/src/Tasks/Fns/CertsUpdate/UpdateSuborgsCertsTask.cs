/*
 * Runs an UpdateSuborgsCertsJob by handing the job's organization/certificate pairs and its
 * account to the injected certificate saver. A job of any other type is ignored, and the result is
 * null in every case.
 */
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.CertsUpdate
{
    public class UpdateSuborgsCertsTask : Task
    {
        private readonly ISignCertificateSaver signCertificateSaver;

        public UpdateSuborgsCertsTask(ISignCertificateSaver signCertificateSaver)
        {
            this.signCertificateSaver = signCertificateSaver;
        }

        protected override object DoExecute(IJob job)
        {
            var account = job.GetAccount();
            var updateSuborgsCertsJob = job as UpdateSuborgsCertsJob;
            if (updateSuborgsCertsJob == null)
            {
                return null;
            }

            var certificates = updateSuborgsCertsJob.OrgsToUpdate;
            // A null or empty OrgsToUpdate array is passed on to the saver unchanged.
            signCertificateSaver.SaveSafely(certificates, account);

            return null;
        }
    }
}
