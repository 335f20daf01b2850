/*
 * Sends session lifecycle metrics on the System topic under the Session category. Every event
 * carries an Id generated once per instance, so launch, client information and shutdown events
 * from one instance can be tied together. Launch and shutdown events also carry the machine's UTC
 * and local times.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics
{
    public class SessionMetricsSender : ISessionMetricsSender
    {
        public SessionMetricsSender([NotNull] IMetricsSender metricsSender)
        {
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));

            // Each new instance starts a new session identity, so reusing an instance keeps one Id
            // across all three events.
            sessionId = Guid.NewGuid();
        }

        public void SubmitApplicationLaunch()
        {
            SubmitApplicationSession(MetricsConstant.Event.Action.Launch);
        }

        /// <summary>
        /// Client id and version are sent as given, with no null or format checks.
        /// </summary>
        public void SubmitClientInformation(string clientId, string clientVersion)
        {
            metricsSender
                .Event
                .WithTopicKey(MetricsConstant.Topic.System)
                .WithEventPath(MetricsConstant.Event.Category.Session, MetricsConstant.Event.Action.AssignClientInformation)
                .WithVariables(new System.Collections.Generic.Dictionary<string, Reporting.Api.Models.Info.Event.VariableValue>
                               {
                                       {"Id", sessionId},
                                       {"ClientId", clientId},
                                       {"ClientVersion", clientVersion}
                               })
                .Send();
        }

        public void SubmitApplicationShutdown()
        {
            SubmitApplicationSession(MetricsConstant.Event.Action.Shutdown);
        }

        private void SubmitApplicationSession(MetricsConstant.Event.Action action)
        {
            // Launch and shutdown differ only in the action. Both local and UTC times are read at
            // send time, which lets the receiver see the machine's offset.
            metricsSender
                .Event
                .WithTopicKey(MetricsConstant.Topic.System)
                .WithEventPath(MetricsConstant.Event.Category.Session, action)
                .WithVariables(new System.Collections.Generic.Dictionary<string, Reporting.Api.Models.Info.Event.VariableValue>
                               {
                                       {"Id", sessionId},
                                       {"MachineClientTimeUTC", DateTime.UtcNow},
                                       {"MachineClientTime", DateTime.Now}
                               })
                .Send();
        }

        private readonly IMetricsSender metricsSender;

        private readonly Guid sessionId;
    }
}
