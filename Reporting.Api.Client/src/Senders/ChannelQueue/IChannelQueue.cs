/*
 * Queue of channel tasks for one report type; Dequeue takes a forcePull flag and may return null.
 */
using JetBrains.Annotations;
using Reporting.Api.Models.Reports;

namespace Reporting.Api.Client.Senders.ChannelQueue
{
	public interface IChannelQueue<TReport>
		where TReport : class, IReport
	{
		void Enqueue([NotNull] ChannelTask<TReport> task);

		[CanBeNull]
		ChannelTask<TReport> Dequeue(bool forcePull);
	}
}
