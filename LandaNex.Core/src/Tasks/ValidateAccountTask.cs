/*
 * Runs the account validator on the job's account. Anything Validate throws propagates, because
 * the task catches nothing.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;

    public class ValidateAccountTask : Task
    {
        public ValidateAccountTask(IAccountValidator accountValidator)
        {
            this.accountValidator = accountValidator;
        }

        protected override object DoExecute(IJob job)
        {
            this.accountValidator.Validate(job.GetAccount());
            return null;
        }

        private readonly IAccountValidator accountValidator;
    }
}
