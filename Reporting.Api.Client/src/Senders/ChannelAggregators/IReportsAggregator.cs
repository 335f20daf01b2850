/*
 * Takes reports one at a time and returns them as arrays, raising OnReportsReady; GetReports may
 * return null.
 */
using System;
using JetBrains.Annotations;
using Reporting.Api.Models.Reports;

namespace Reporting.Api.Client.Senders.ChannelAggregators
{
	public interface IReportsAggregator<TReport>
		where TReport : class, IReport
	{
		event Action OnReportsReady;

		void AddReport([NotNull] TReport report);

		[CanBeNull, ItemNotNull]
		TReport[] GetReports(bool forcePull);
	}
}
