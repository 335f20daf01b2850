using Reporting.Api.Client.Senders;
using Reporting.Api.Models.ClientModels;

namespace KE.API.RichReporting
{
    /// <summary>
    /// The instance information client of ReportingApiClientStub: sends nothing.
    /// </summary>
    public class InstanceIdInformationClientStub : IInstanceIdInformationClient
    {
        public void UpdateInstanceIdInfo(InstanceIdInfo info)
        {
        }
    }
}
