using System;
using JetBrains.Annotations;
using Reporting.Api.Client.Senders;
using Reporting.Api.Models.Reports;

namespace Reporting.Api.Client
{
	/// <summary>
	/// Disposing the client is expected to dispose both channels as well.
	/// </summary>
	public interface IReportingApiClient : IDisposable, IHasApiUri
	{
		/// <summary>
		/// Канал для отправки Error Report в RaReporting Service
		/// </summary>
		[NotNull]
		IChannel<IErrorReport> ErrorsChannel { get; }

		/// <summary>
		/// Канал для отправки Event Report в RaReporting Service
		/// </summary>
		[NotNull]
		IChannel<IEventReport> EventsChannel { get; }

		/// <summary>
		/// Предоставляет доступ к контракту работы с <see cref="IInstanceIdInformationClient" />
		/// </summary>
		[NotNull]
		IInstanceIdInformationClient InstanceIdInformationClient { get; }
	}
}
