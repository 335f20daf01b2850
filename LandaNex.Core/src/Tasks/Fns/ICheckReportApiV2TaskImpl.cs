/*
 * Checks a report DC for an account through a supplied V2 docflow checker and returns a non-null
 * AsyncTask. The policy argument chooses sync, async or sync-then-async.
 */
using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2;

using TelnoVik.GARLENOR.LandaNex.Core.AsyncTasks;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
	public interface ICheckReportApiV2TaskImpl
	{
		[NotNull]
		AsyncTask DoExecute([NotNull] IAccount account, [NotNull] IFns534ReportDC dc, [NotNull] IExternDocflowApiV2Checker docflowChecker, CheckAsyncPolicy asyncPolicy);
	}
}
