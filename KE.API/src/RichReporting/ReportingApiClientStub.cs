using System;

using Reporting.Api.Client;
using Reporting.Api.Client.Senders;
using Reporting.Api.Models.Reports;

namespace KE.API.RichReporting
{
    /// <summary>
    /// The client used while the reporting service can't be reached: it drops every report.
    /// </summary>
    public class ReportingApiClientStub : IReportingApiClient
    {
        public IChannel<IErrorReport> ErrorsChannel { get; } = new ChannelStub<IErrorReport>();

        public IChannel<IEventReport> EventsChannel { get; } = new ChannelStub<IEventReport>();

        public IInstanceIdInformationClient InstanceIdInformationClient { get; } = new InstanceIdInformationClientStub();

        public Uri ApiUri { get; set; }

        public void Dispose()
        {
        }
    }
}
