/*
 * Holds the errors channel's setup with its batching flag, and the events channel's setup.
 */
using Reporting.Api.Models.ClientModels;

namespace KE.API.RichReporting
{
    public class ReportingApiClientConfiguration
    {
        public ErrorsChannelConfiguration ErrorsChannel { get; set; }

        public ChannelConfiguration EventsChannelConfiguration { get; set; }
    }
}
