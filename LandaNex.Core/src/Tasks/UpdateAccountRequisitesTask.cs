/*
 * Passes the job's account to the account validator for updating and returns null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
	public class UpdateAccountRequisitesTask : Task
	{
	    public UpdateAccountRequisitesTask(IAccountValidator accountValidator)
		{
			this.accountValidator = accountValidator;
		}

		protected override object DoExecute(IJob job)
		{
			accountValidator.Update(job.GetAccount());
			return null;
		}

		#region Fields

	    private readonly IAccountValidator accountValidator;

		#endregion
	}
}
