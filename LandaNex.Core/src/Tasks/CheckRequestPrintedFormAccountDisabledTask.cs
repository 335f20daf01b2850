/*
 * Stops a printed-form request job by throwing when the job's account is disabled, and otherwise
 * returns no result.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class CheckRequestPrintedFormAccountDisabledTask : Task
    {
        protected override object DoExecute(IJob job)
        {
            var account = job.GetAccount();
            if (account.Disabled)
                throw new RequestPrintedFormAccountDisabledException(account);
            return null;
        }
    }
}
