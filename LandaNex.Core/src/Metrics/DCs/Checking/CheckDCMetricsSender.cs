/*
 * Publishes the metric events for checking a DC: one when the check starts, one when it finishes,
 * and one for each protocol in the check result. Each method first validates its arguments. It
 * then builds an event on the System topic under the DC category and Check action, with the label
 * telling the three kinds apart. The event's variables come from the injected variables extractor,
 * and the event is bound to the DC's account and sent. Null arguments throw to the caller, but any
 * failure while extracting variables or sending is logged and swallowed.
 */
using System;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using MetricsConstantTopic = TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.MetricsConstant.Topic;
using MetricsConstantCategory = TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.MetricsConstant.Event.Category;
using MetricsConstantAction = TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.MetricsConstant.Event.Action;
using MetricsConstantLabel = TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.MetricsConstant.Event.Label;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Checking
{
    public class CheckDCMetricsSender : ICheckDCMetricsSender
    {
        public CheckDCMetricsSender([NotNull] IMetricsSender metricsSender, [NotNull] ICheckDCVariablesExtractor variablesExtractor, [NotNull] IProtocolsExtractor protocolsExtractor)
        {
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
            this.variablesExtractor = variablesExtractor ?? throw new ArgumentNullException(nameof(variablesExtractor));
            this.protocolsExtractor = protocolsExtractor ?? throw new ArgumentNullException(nameof(protocolsExtractor));
        }

        public void TrySubmitForStart(IDC dc, CheckTask checkTask)
        {
            // The null checks sit outside the try, so a missing argument reaches the caller
            // instead of being logged like a send failure.
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (checkTask == null)
                throw new ArgumentNullException(nameof(checkTask));

            try
            {
                // Variables are extracted inside the try. An exception from the extractor, such as
                // while resolving the signing certificate, is therefore logged here and the start
                // event is dropped.
                metricsSender
                    .Event.WithTopicKey(MetricsConstantTopic.System)
                    .WithEventPath(MetricsConstantCategory.DC, MetricsConstantAction.Check, MetricsConstantLabel.Start, null)
                    .WithVariables(variablesExtractor.GetStartVariables(dc, checkTask))
                    .ForAccountWithHeadOrg(dc.Account)
                    .Send();
            }
            catch (Exception ex)
            {
                // The log message names the DC type and id, so a lost metric can be traced back to
                // its DC.
                log.Error($"Error while trying to send metrics for dc '{dc.DCType}' with id '{dc.Id}'", ex);
            }
        }

        public void TrySubmitForFinish(IDC dc, CheckTask checkTask)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (checkTask == null)
                throw new ArgumentNullException(nameof(checkTask));

            try
            {
                // Finish variables include protocol counts, which the extractor computes from the
                // same CheckTask.
                metricsSender
                    .Event.WithTopicKey(MetricsConstantTopic.System)
                    .WithEventPath(MetricsConstantCategory.DC, MetricsConstantAction.Check, MetricsConstantLabel.Finish, null)
                    .WithVariables(variablesExtractor.GetFinishVariables(dc, checkTask))
                    .ForAccountWithHeadOrg(dc.Account)
                    .Send();
            }
            catch (Exception ex)
            {
                log.Error($"Error while trying to send metrics for dc '{dc.DCType}' with id '{dc.Id}'", ex);
            }
        }

        public void TrySubmitProtocolsMetrics(IDC dc, CheckTask checkTask)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (checkTask == null)
                throw new ArgumentNullException(nameof(checkTask));

            try
            {
                // Protocols are flattened from all result documents, so an empty array sends no
                // events at all.
                var checkProtocols = protocolsExtractor.ExtractFrom(checkTask);
                // One try wraps the whole loop, so a failure on one protocol skips all later ones.
                // The index passed on is 1-based: the third protocol reports Index 3.
                for (var protocolIndex = 0; protocolIndex < checkProtocols.Length; protocolIndex++)
                {
                    var checkProtocol = checkProtocols[protocolIndex];
                    metricsSender
                        .Event.WithTopicKey(MetricsConstantTopic.System)
                        .WithEventPath(MetricsConstantCategory.DC, MetricsConstantAction.Check, MetricsConstantLabel.Protocol, null)
                        .WithVariables(variablesExtractor.GetProtocolVariables(checkTask, checkProtocol, protocolIndex + 1))
                        .ForAccountWithHeadOrg(dc.Account)
                        .Send();
                }
            }
            catch (Exception ex)
            {
                log.Error($"Error while trying to send metrics for dc '{dc.DCType}' with id '{dc.Id}'", ex);
            }
        }

        private static readonly ILog log = LogManager.GetLogger("");

        [NotNull] private readonly IMetricsSender metricsSender;
        [NotNull] private readonly ICheckDCVariablesExtractor variablesExtractor;
        [NotNull] private readonly IProtocolsExtractor protocolsExtractor;
    }
}
