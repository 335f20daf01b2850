/*
 * Sends machine statistics to the metrics service as a batch of events that share one event id. It
 * first sends one event per monitor, labelled Monitor. It then sends a single summary event with
 * the host name, IP addresses, operating system, installed framework versions, crypto provider,
 * CPU, RAM and Acrobat Reader details. Monitor, host and environment data come from injected
 * providers. Each event is built and sent through the metrics sender's fluent builder under the
 * Statistics topic and the MachineStatistics category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;

using Reporting.Api.Models.Info.Event;
namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics.Machine
{
    public class MachineStatisticsMetricsSender : IMachineStatisticsMetricsSender
    {
        public MachineStatisticsMetricsSender(
            [NotNull] IMetricsSender metricsSender,
            [NotNull] IMonitorProvider monitorProvider,
            [NotNull] IMachineNameProvider machineNameProvider,
            [NotNull] IIPAddressProvider ipAddressProvider,
            [NotNull] IUserEnvironment userEnvironment
        )
        {
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
            this.monitorProvider = monitorProvider ?? throw new ArgumentNullException(nameof(monitorProvider));
            this.machineNameProvider = machineNameProvider ?? throw new ArgumentNullException(nameof(machineNameProvider));
            this.ipAddressProvider = ipAddressProvider ?? throw new ArgumentNullException(nameof(ipAddressProvider));
            this.userEnvironment = userEnvironment ?? throw new ArgumentNullException(nameof(userEnvironment));
        }

        /// <summary>
        /// The shared eventId lets the receiving side tie the monitor events to their summary. The
        /// monitor sequence is enumerated once, and all monitor events are sent before the summary.
        /// A machine with no screens still sends the summary.
        /// </summary>
        public void Submit(Guid eventId)
        {
            foreach (var monitor in monitorProvider.GetMonitors()) SubmitMonitor(eventId, monitor);
            SubmitSummary(eventId);
        }

        /// <summary>
        /// Rectangle joins the two formatted corner strings with a pipe, so a 1920x1080 screen at
        /// the origin gives (0,0)|(1920,1080). Primary is sent as the monitor's boolean flag.
        /// </summary>
        private void SubmitMonitor(Guid eventId, Monitor monitor)
        {
            metricsSender
                .Event
                .WithTopicKey(MetricsConstant.Topic.Statistics)
                .WithEventPath(MetricsConstant.Event.Category.MachineStatistics, MetricsConstant.Event.Action.None, MetricsConstant.Event.Label.Monitor)
                .WithVariables(new Dictionary<string, VariableValue>
                    {
                        {"EventId", (VariableValue) eventId},
                        {"Primary", (VariableValue) monitor.Primary},
                        {"Resolution", (VariableValue) monitor.Resolution},
                        {"Rectangle", (VariableValue) $"{monitor.LeftTopPoint}|{monitor.RightBottomPoint}"}
                    })
                .Send();
        }

        /// <summary>
        /// The summary event path has no label, unlike the monitor path. Addresses are joined with
        /// a pipe, so a failed lookup sends an empty string. MachineName may be null when the
        /// provider cannot read a usable name. CryptoProvider is the provider name and version
        /// separated by one space.
        /// </summary>
        private void SubmitSummary(Guid eventId)
        {
            metricsSender
                .Event
                .WithTopicKey(MetricsConstant.Topic.Statistics)
                .WithEventPath(MetricsConstant.Event.Category.MachineStatistics, MetricsConstant.Event.Action.None)
                .WithVariables(new Dictionary<string, VariableValue>
                    {
                        {"EventId", (VariableValue) eventId},
                        {"MachineName", (VariableValue) machineNameProvider.Name},
                        {"IPAddresses", (VariableValue) string.Join("|", ipAddressProvider.IPAddresses.Select(x => x.ToString()))},
                        {"OperationSystem", (VariableValue) userEnvironment.OperatingSystem.FullInformation},
                        {"InstalledDotNETFrameworkVersions", (VariableValue) userEnvironment.GetFrameworkVersionsString()},
                        {"CryptoProvider", (VariableValue) $"{userEnvironment.CryptoProviderName} {userEnvironment.CryptoProviderVersion}"},
                        {"CPU", (VariableValue) userEnvironment.CPUName},
                        {"RAMSize", (VariableValue) userEnvironment.RAMCapacity},
                        {"AcrobatReaderInformation", (VariableValue) userEnvironment.AcrobatReaderInformation}
                    })
                .Send();
        }

        private readonly IMetricsSender metricsSender;
        private readonly IMonitorProvider monitorProvider;
        private readonly IMachineNameProvider machineNameProvider;
        private readonly IIPAddressProvider ipAddressProvider;
        private readonly IUserEnvironment userEnvironment;
    }
}
