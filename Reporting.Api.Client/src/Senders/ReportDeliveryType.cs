/*
 * Selects whether a channel sends a report directly or through a queue.
 */
namespace Reporting.Api.Client.Senders
{
	public enum ReportDeliveryType
	{
		Direct,
		Queued,
	}
}
