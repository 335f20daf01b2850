/*
 * Sends one statistics event with the number of stored web editor tasks and the event id. GetCount
 * opens its own session container, resolves the task manager from it and returns the count, so the
 * container lives only for that query and Submit only sends the result.
 */
using System;
using System.Collections.Generic;

using Reporting.Api.Models.Info.Event;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics
{
    public class LandaNexWebEditorTasksStatisticsMetricsSender : IKELiteWebEditorTasksStatisticsMetricsSender
    {
        private readonly IMetricsSender metricsSender;
        private readonly ISessionContainerFactory sessionContainerFactory;

        public LandaNexWebEditorTasksStatisticsMetricsSender([NotNull] IMetricsSender metricsSender, [NotNull] ISessionContainerFactory sessionContainerFactory)
        {
            this.metricsSender = metricsSender ?? throw new ArgumentNullException("metricsSender");
            this.sessionContainerFactory = sessionContainerFactory ?? throw new ArgumentNullException("sessionContainerFactory");
        }

        public void Submit(Guid eventId)
        {
            var count = GetCount();
            metricsSender.Event
                .WithTopicKey(MetricsConstant.Topic.Statistics)
                .WithEventPath(MetricsConstant.Event.Category.LandaNexWebEditorTasksStatistics)
                .WithVariables(new Dictionary<string, VariableValue>
                {
                    {"EventId", eventId},
                    {"Count", count},
                })
                .Send();
        }

        private long GetCount()
        {
            // The count is taken and returned inside the using block, so the query completes
            // before the session container is disposed; an exception from the query propagates out
            // of Submit and no event is sent.
            using(var sessionContainer = sessionContainerFactory.GetSessionContainer())
            {
                var landaNexWebEditorTaskManager = sessionContainer.Get<IKELiteWebEditorTaskManager>();
                return landaNexWebEditorTaskManager.Count();
            }
        }
    }
}
