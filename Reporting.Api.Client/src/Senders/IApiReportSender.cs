using Reporting.Api.Client.Http;
using Reporting.Api.Models.ClientModels;
using Reporting.Api.Models.Reports;

namespace Reporting.Api.Client.Senders
{
	/// <summary>
	/// Синхронный обработчик отправки репортов в RaReporting
	/// </summary>
	public interface IApiReportSender<TReport>
		where TReport : class, IReport
	{
		/// <summary>
		/// Отправка одного репорта в RaReporting.
		/// </summary>
		HttpResultState Send(InstanceContext InstanceContext, TReport report);

		/// <summary>
		/// Отправка группы репортов в RaReporting.
		/// </summary>
		HttpResultState SendBatch(InstanceContext InstanceContext, TReport[] reports);
	}
}
