/*
 * Guard task that fails the job with SendDocumentAccountDisabledException when its account is
 * disabled, and otherwise returns null so the job's later tasks can run.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class CheckAccountDisabledTask : Task
    {
        protected override object DoExecute(IJob job)
        {
            // GetAccount throws an ApplicationException for a job with no account, so that case
            // fails before the Disabled check is reached.
            var account = job.GetAccount();
            if (account.Disabled)
                throw new SendDocumentAccountDisabledException(account);
            return null;
        }
    }
}
