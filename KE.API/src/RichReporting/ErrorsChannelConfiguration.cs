using Reporting.Api.Models.ClientModels;

namespace KE.API.RichReporting
{
    public class ErrorsChannelConfiguration
    {
        public ChannelConfiguration Configuration { get; set; }

        /// <summary>
        /// Whether errors are gathered into batches before they are sent.
        /// </summary>
        public bool BatchBeforeSending { get; set; }
    }
}
