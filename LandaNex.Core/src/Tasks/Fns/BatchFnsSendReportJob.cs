/*
 * Groups FNS report DCs into one batch job of SendReportJob sub-jobs, one per DC. Its text reports
 * the number of documents sent to inspections.
 */
using System.Linq;
using System.Linq.Expressions;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

using Expr = System.Linq.Expressions.Expression;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
	public class BatchFnsSendReportJob : BatchJobBase
	{
		private readonly int subJobsCount;

		/// <summary>
		/// An empty array makes dcs.First throw InvalidOperationException. The account of the first
		/// DC becomes the account of the whole batch.
		/// </summary>
		public BatchFnsSendReportJob(IFnsReportDC[] dcs) : base(dcs.Select(dc => (FnsReportDCJob) new SendReportJob(dc)), dcs.First().GetAccount())
		{
			// Kept only to show the document count in Text.
			subJobsCount = dcs.Length;
		}

		[OnlyForNHibernate]
		protected BatchFnsSendReportJob() : base(null, null)
		{}

		public override string Text()
		{
			return string.Format("Отправка группы документов в инспекции - {0} шт.", subJobsCount);
		}
	}
}
