/*
 * Reports how many DCs were added without internet as one statistics metric event. The background
 * task data supplies both inputs: the count becomes the CountDCsAddWithoutInternet variable, and
 * the account scopes the event through ForAccountWithHeadOrg.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Reporting.Api.Models.Info.Event;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.OfflineDCAddingMetricSending
{
    public class OfflineDCAddingMetricSender : IOfflineDCAddingMetricSender
    {
        public OfflineDCAddingMetricSender([NotNull] IMetricsSender metricsSender)
        {
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
        }

        public void Send(OfflineDCAddingMetricSendingBackgroundTaskData backgroundTaskData)
        {
            // The event path is category DC, action Add, label AddWithoutInternet; Send comes last
            // in the chain, after the variables and account are attached.
            metricsSender.Event.WithTopicKey(MetricsConstant.Topic.Statistics)
                .WithEventPath(
                    MetricsConstant.Event.Category.DC,
                    MetricsConstant.Event.Action.Add,
                    MetricsConstant.Event.Label.AddWithoutInternet)
                .WithVariables(CreateVariablesFor(backgroundTaskData))
                .ForAccountWithHeadOrg(backgroundTaskData.Account)
                .Send();
        }

        private IDictionary<string, VariableValue> CreateVariablesFor(OfflineDCAddingMetricSendingBackgroundTaskData backgroundTaskData)
        {
            // The int count is stored as a VariableValue, through a conversion that type provides.
            return new Dictionary<string, VariableValue>
            {
                {"CountDCsAddWithoutInternet", backgroundTaskData.OfflineDCsCount}
            };
        }

        private readonly IMetricsSender metricsSender;
    }
}
