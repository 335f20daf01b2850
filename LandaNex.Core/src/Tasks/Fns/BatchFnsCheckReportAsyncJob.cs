/*
 * Groups FNS report DCs into one batch job of CheckReportAsyncJob sub-jobs, one per DC. Its text
 * reports how many documents were grouped.
 */
using System.Linq;
using System.Linq.Expressions;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

using Expr = System.Linq.Expressions.Expression;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
	public class BatchFnsCheckReportAsyncJob : BatchJobBase
	{
		private readonly int subJobsCount;

		public BatchFnsCheckReportAsyncJob(IFnsReportDC[] dcs) :
			base(dcs.Select(dc => (FnsReportDCJob)new CheckReportAsyncJob(dc)), dcs.First().GetAccount())
		{
			// The count is taken from the array passed in and is used only for the display text.
			subJobsCount = dcs.Length;
		}

		[OnlyForNHibernate]
		private BatchFnsCheckReportAsyncJob()
			: base(null, null)
		{}

		public override string Text()
		{
			return string.Format("Отправка на проверку группы документов - {0} шт.", subJobsCount);
		}
	}
}
