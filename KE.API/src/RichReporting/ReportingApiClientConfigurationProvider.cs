/*
 * Each Get builds a new configuration from the reporting library's default channel setups.
 */
using Reporting.Api.Client.Utils;

namespace KE.API.RichReporting
{
    /// <summary>
    /// The channels' default setups; errors are sent one by one.
    /// </summary>
    public class ReportingApiClientConfigurationProvider : IReportingApiClientConfigurationProvider
    {
        public ReportingApiClientConfiguration Get()
        {
            // The same constant goes to the library's default builder and to BatchBeforeSending,
            // so the channel setup and the flag agree.
            return new ReportingApiClientConfiguration
                {
                    ErrorsChannel = new ErrorsChannelConfiguration
                        {
                            Configuration = ChannelConfigurationProvider.GetErrorsChannelDefaultConfiguration(batchErrorsBeforeSending),
                            BatchBeforeSending = batchErrorsBeforeSending
                        },
                    EventsChannelConfiguration = ChannelConfigurationProvider.GetEventsChannelDefaultConfiguration()
                };
        }

        /// <summary>
        /// Setting this to true changes both the errors channel's default setup and the flag at
        /// once.
        /// </summary>
        private const bool batchErrorsBeforeSending = false;
    }
}
