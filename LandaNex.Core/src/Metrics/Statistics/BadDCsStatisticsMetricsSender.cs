/*
 * Reports how much bad document-circulation data is stored as three Statistics-topic events, sent
 * in a fixed order. The first is a summary of row counts in four bad-data tables. The next two
 * hold per-mark counts from the bad DC info manager and the bad transaction info manager, one
 * variable per PackageInfoTypeMark. Every count opens its own session container from the factory
 * and disposes it afterwards, so a single Submit opens four containers plus two for each mark.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Reporting.Api.Models.Info.Event;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics
{
    public class BadDCsStatisticsMetricsSender : IBadDCsStatisticsMetricsSender
    {
        public BadDCsStatisticsMetricsSender([NotNull] ISessionContainerFactory sessionContainerFactory,
                                             [NotNull] IMetricsSender metricsSender)
        {
            this.sessionContainerFactory = sessionContainerFactory ?? throw new ArgumentNullException(nameof(sessionContainerFactory));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
        }

        /// <summary>
        /// The steps run in sequence with no exception handling, so a failing count stops the rest:
        /// for example, an exception in SubmitDCs means the transaction event is never sent.
        /// </summary>
        public void Submit(Guid eventId)
        {
            SubmitSummary(eventId);
            SubmitDCs(eventId);
            SubmitTransactions(eventId);
        }

        private void SubmitSummary(Guid eventId)
        {
            // Each value is a separate count query with its own container, run while the
            // dictionary is being built.
            var variables = new Dictionary<string, VariableValue>
                            {
                                    {"EventId", eventId},
                                    {"BadDCInfosRowsCount", CountRows(typeof(BadDCInfo))},
                                    {"BadTransactionInfosRowsCount", CountRows(typeof(BadTransactionInfo))},
                                    {"BadLetterTransactionInfosRowsCount", CountRows(typeof(BadLetterTransactionInfo))},
                                    {"BadTransactionParamsRowsCount", CountRows(typeof(BadTransactionParam))}
                            };
            metricsSender
                .Event
                .WithTopicKey(MetricsConstant.Topic.Statistics)
                .WithEventPath(MetricsConstant.Event.Category.UnloadedDocumentsStatistics, MetricsConstant.Event.Action.None, MetricsConstant.Event.Label.Summary)
                .WithVariables(variables)
                .Send();
        }

        private long CountRows(Type tableType)
        {
            // Counts the id field of the table type with DbExpression.True as the condition, so
            // every row in the table is counted.
            return CountRows(container => container.Get<IQueryManager>().SelectCount(new[]
                                                                                     {
                                                                                             new Field(tableType, "id")
                                                                                     },
                                                                                     tableType, DbExpression.True, false));
        }

        private void SubmitDCs(Guid eventId)
        {
            // Keys are the mark strings, and ToDictionary throws if two marks share the same
            // string. EventId is set afterwards through the indexer, which overwrites any mark
            // that happens to be named EventId.
            var variables = PackageInfoTypeMark.All.ToDictionary(x => x.Mark, x => (VariableValue)CountRows(container => container.Get<IBadDCInfoManager>().Count(x)));
            variables["EventId"] = eventId;
            metricsSender
                .Event
                .WithTopicKey(MetricsConstant.Topic.Statistics)
                .WithEventPath(MetricsConstant.Event.Category.UnloadedDocumentsStatistics, MetricsConstant.Event.Action.None, MetricsConstant.Event.Label.DC)
                .WithVariables(variables)
                .Send();
        }

        private void SubmitTransactions(Guid eventId)
        {
            // Same shape as SubmitDCs, but counts come from the bad transaction info manager per
            // mark.
            var variables = PackageInfoTypeMark.All.ToDictionary(x => x.Mark, x => (VariableValue)CountRows(container => container.Get<IBadTransactionInfoManager>().Count(x)));
            variables["EventId"] = eventId;
            metricsSender
                .Event
                .WithTopicKey(MetricsConstant.Topic.Statistics)
                .WithEventPath(MetricsConstant.Event.Category.UnloadedDocumentsStatistics, MetricsConstant.Event.Action.None, MetricsConstant.Event.Label.Transaction)
                .WithVariables(variables)
                .Send();
        }

        /// <summary>
        /// The using block disposes the container even when the count delegate throws, so a failed
        /// query does not leave a session open.
        /// </summary>
        private long CountRows(Func<ISessionContainer, long> count)
        {
            using (var container = sessionContainerFactory.GetSessionContainer())
                return count(container);
        }

        private readonly ISessionContainerFactory sessionContainerFactory;
        private readonly IMetricsSender metricsSender;
    }
}
