/*
 * Maps one EventInfo to another, formatted EventInfo.
 */
using Reporting.Api.Models.Info;

namespace Reporting.Api.Client.Senders.EventFormatters
{
	public interface IEventFormatter
	{
		EventInfo Format(EventInfo report);
	}
}
