/*
 * Publishes the metric events for sending a DC: a main send event and a separate meta event. Both
 * go to the System topic under the DC category and Send action. The unlabelled main event carries
 * the DC collector's variables plus type, previous status, signing certificate type and warrant
 * flag. The meta event, labelled Meta, carries only the DC id and the current operator. Argument
 * errors throw, while any failure while building variables or sending is logged and swallowed.
 */
using System;
using System.Collections.Generic;
using log4net;
using Reporting.Api.Models.Info.Event;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Detectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using MetricsConstantAction = TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.MetricsConstant.Event.Action;
using MetricsConstantCategory = TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.MetricsConstant.Event.Category;
using MetricsConstantLabel = TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.MetricsConstant.Event.Label;
using MetricsConstantTopic = TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.MetricsConstant.Topic;
using Certificate = TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Sending
{
    public class SentDCMetricsSender : ISentDCMetricsSender
    {
        public SentDCMetricsSender([NotNull] IMetricsSender metricsSender, [NotNull] IDCMetricsVariablesCollector dcMetricsVariablesCollector, [NotNull] IDictionaryTools dictionaryTools, [NotNull] ISignCertificateProvider<IDC> signCertificateProvider, [NotNull] ICertificateTypeDetector certificateTypeDetector, [NotNull] INeedWarrantFlagVariableGetter needWarrantFlagVariableGetter)
        {
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
            this.dcMetricsVariablesCollector = dcMetricsVariablesCollector ?? throw new ArgumentNullException(nameof(dcMetricsVariablesCollector));
            this.dictionaryTools = dictionaryTools ?? throw new ArgumentNullException(nameof(dictionaryTools));
            this.signCertificateProvider = signCertificateProvider ?? throw new ArgumentNullException(nameof(signCertificateProvider));
            this.certificateTypeDetector = certificateTypeDetector ?? throw new ArgumentNullException(nameof(certificateTypeDetector));
            this.needWarrantFlagVariableGetter = needWarrantFlagVariableGetter ?? throw new ArgumentNullException(nameof(needWarrantFlagVariableGetter));
        }

        public void TrySubmitDCMetrics(IDC dc, string previousStatus)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            // previousStatus is required here, whereas TrySubmitDCMetaMetrics puts currentOperator
            // into its variables without a check.
            if (previousStatus == null)
                throw new ArgumentNullException(nameof(previousStatus));

            try
            {
                // Variables are built inside the try, so a failure in certificate lookup or
                // detection is logged like a send failure and no event goes out.
                metricsSender
                    .Event
                    .WithTopicKey(MetricsConstantTopic.System)
                    .WithEventPath(MetricsConstantCategory.DC, MetricsConstantAction.Send, null, null)
                    .WithVariables(GetDCSendVariables(dc, previousStatus))
                    .ForAccountWithHeadOrg(dc.Account)
                    .Send();
            }
            catch (Exception ex)
            {
                // Logging the DC type and id lets a dropped event be matched to its DC.
                log.Error($"Error while trying to send metrics for dc '{dc.DCType}' with id '{dc.Id}'", ex);
            }
        }

        public void TrySubmitDCMetaMetrics(IDC dc, string currentOperator)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            try
            {
                metricsSender
                    .Event
                    .WithTopicKey(MetricsConstantTopic.System)
                    .WithEventPath(MetricsConstantCategory.DC, MetricsConstantAction.Send, MetricsConstantLabel.Meta, null)
                    .WithVariables(new Dictionary<string, VariableValue>
                    {
                        {"DCid", dc.Id},
                        {"CurrentOperator", currentOperator}
                    })
                    .ForAccountWithHeadOrg(dc.Account)
                    .Send();
            }
            catch (Exception ex)
            {
                log.Error($"Error while trying to send metrics for dc '{dc.DCType}' with id '{dc.Id}'", ex);
            }
        }

        private IDictionary<string, VariableValue> GetDCSendVariables(IDC dc, string previousStatus)
        {
            // Same layout as the check-start variables, minus TaskId and TraceId and plus
            // PreviousStatus. Keys assigned after Merge replace any same-named keys from the
            // collector.
            IDictionary<string, VariableValue> result = dictionaryTools.Merge(dcMetricsVariablesCollector.Collect(dc));
            result["DCType"] = $"{dc.DCType}";
            result["PreviousStatus"] = previousStatus;
            // SignCertificateType is computed before NeedWarrantFlag, so a throwing certificate
            // lookup stops the warrant flag getter from running.
            result["SignCertificateType"] = GetSignCertificateType(dc);
            result["NeedWarrantFlag"] = needWarrantFlagVariableGetter.GetFor(dc);
            return result;
        }

        private string GetSignCertificateType(IDC dc)
        {
            // Looks up the signing certificate for the DC's account and passes its detected type
            // on as a string via ToString.
            var signCertificate = signCertificateProvider.GetCertificate(dc.GetAccount(), dc);
            return certificateTypeDetector.Detect(new Certificate(signCertificate)).ToString();
        }

        private static readonly ILog log = LogManager.GetLogger("");

        [NotNull] private readonly IMetricsSender metricsSender;
        [NotNull] private readonly IDCMetricsVariablesCollector dcMetricsVariablesCollector;
        [NotNull] private readonly IDictionaryTools dictionaryTools;
        [NotNull] private readonly ISignCertificateProvider<IDC> signCertificateProvider;
        [NotNull] private readonly ICertificateTypeDetector certificateTypeDetector;
        [NotNull] private readonly INeedWarrantFlagVariableGetter needWarrantFlagVariableGetter;
    }
}
