/*
 * Counts stored background tasks per handler type and sends one statistics event for each type.
 * GetMap takes every class the types provider reports as deriving from IBackgroundTaskHandler,
 * opens a session container and asks the task manager for a count per type. Submit then walks that
 * map and, for each type, sends an event carrying the shared event id, the type's full name and
 * its count.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Reporting.Api.Models.Info.Event;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks;
using TelnoVik.GARLENOR.LandaNex.Tools.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics
{
    public class BackgroundTasksStatisticsMetricsSender : IBackgroundTasksStatisticsMetricsSender
    {
        private readonly IMetricsSender metricsSender;
        private readonly IKELiteTypesProvider landaNexTypesProvider;
        private readonly ISessionContainerFactory sessionContainerFactory;

        public BackgroundTasksStatisticsMetricsSender([NotNull] IMetricsSender metricsSender, [NotNull] IKELiteTypesProvider landaNexTypesProvider, [NotNull] ISessionContainerFactory sessionContainerFactory)
        {
            this.metricsSender = metricsSender ?? throw new ArgumentNullException("metricsSender");
            this.landaNexTypesProvider = landaNexTypesProvider ?? throw new ArgumentNullException("landaNexTypesProvider");
            this.sessionContainerFactory = sessionContainerFactory ?? throw new ArgumentNullException("sessionContainerFactory");
        }

        public void Submit(Guid eventId)
        {
            // With no handler types the map is empty and nothing is sent; with three types, three
            // separate events go out under the same event id.
            foreach(var pair in GetMap())
            {
                var type = pair.Key;
                var count = pair.Value;
                metricsSender.Event
                    .WithTopicKey(MetricsConstant.Topic.Statistics)
                    .WithEventPath(MetricsConstant.Event.Category.BackgroundTasksStatistics)
                    .WithVariables(new Dictionary<string, VariableValue>
                    {
                        {"EventId", eventId},
                        {"Type", type.FullName},
                        {"Count", count},
                    })
                    .Send();
            }
        }

        private IDictionary<Type, long> GetMap()
        {
            var types = landaNexTypesProvider.GetHeirClasses(typeof(IBackgroundTaskHandler));
            using(var sessionContainer = sessionContainerFactory.GetSessionContainer())
            {
                var backgroundTaskManager = sessionContainer.Get<IBackgroundTaskManager>();
                // ToDictionary runs eagerly, so every Count query finishes while the session
                // container is still open; a duplicate type in the provider's result would make it
                // throw.
                return types.ToDictionary(x => x, backgroundTaskManager.Count);
            }
        }
    }
}
