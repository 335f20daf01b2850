using System;
using JetBrains.Annotations;
using Reporting.Api.Models.Reports;

namespace Reporting.Api.Client.Senders
{
	/// <summary>
	/// Представляет контракт для реализации канала, который обеспечивает отправку репортов заданного типа в RaReporting
	/// </summary>
	/// <typeparam name="TReport">Тип репорта, который поддерживает канал</typeparam>
	public interface IChannel<TReport> : IDisposable
		where TReport : class, IReport
	{
		/// <summary>
		/// Отправляет репорт заданным способом
		/// </summary>
		void Send([NotNull] TReport report, ReportDeliveryType deliveryType);

		/// <summary>
		/// Отправляет группу репортов заданным способом
		/// </summary>
		void SendBatch([NotNull] TReport[] reports, ReportDeliveryType deliveryType);

		/// <summary>
		/// Forces all queued reports to send now
		/// </summary>
		void Flush();
	}
}
