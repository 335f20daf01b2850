/*
 * Builds the variable dictionaries attached to the check-start, check-finish and per-protocol
 * metric events. Start and finish share a common set: the DC collector's variables passed through
 * dictionaryTools.Merge, then DC type, warrant flag, task id and trace id. Start adds the signing
 * certificate type. Finish adds the protocol count and the distinct protocol types that reported
 * errors. Protocol variables stand alone and describe one protocol, with its warning and error
 * messages joined by '|'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using LandaNex.Common.Tools.Extensions;
using Reporting.Api.Models.Info.Event;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Detectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using Certificate = TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Checking
{
    public class CheckDCVariablesExtractor : ICheckDCVariablesExtractor
    {
        public CheckDCVariablesExtractor(
            [NotNull] IDCMetricsVariablesCollector dcMetricsVariablesCollector,
            [NotNull] IDictionaryTools dictionaryTools,
            [NotNull] IProtocolsExtractor protocolsExtractor,
            [NotNull] ISignCertificateProvider<IDC> signCertificateProvider,
            [NotNull] ICertificateTypeDetector certificateTypeDetector,
            [NotNull] INeedWarrantFlagVariableGetter needWarrantFlagVariableGetter)
        {
            this.dcMetricsVariablesCollector = dcMetricsVariablesCollector ?? throw new ArgumentNullException(nameof(dcMetricsVariablesCollector));
            this.dictionaryTools = dictionaryTools ?? throw new ArgumentNullException(nameof(dictionaryTools));
            this.protocolsExtractor = protocolsExtractor ?? throw new ArgumentNullException(nameof(protocolsExtractor));
            this.signCertificateProvider = signCertificateProvider ?? throw new ArgumentNullException(nameof(signCertificateProvider));
            this.certificateTypeDetector = certificateTypeDetector ?? throw new ArgumentNullException(nameof(certificateTypeDetector));
            this.needWarrantFlagVariableGetter = needWarrantFlagVariableGetter ?? throw new ArgumentNullException(nameof(needWarrantFlagVariableGetter));
        }

        public IDictionary<string, VariableValue> GetStartVariables(IDC dc, CheckTask checkTask)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (checkTask == null)
                throw new ArgumentNullException(nameof(checkTask));

            var result = GetCommonVariables(dc, checkTask);
            // Resolving the certificate can throw. CheckDCMetricsSender calls this inside its try,
            // so such a failure drops the start event and is logged.
            result["SignCertificateType"] = GetSignCertificateType(dc);
            return result;
        }

        public IDictionary<string, VariableValue> GetFinishVariables(IDC dc, CheckTask checkTask)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (checkTask == null)
                throw new ArgumentNullException(nameof(checkTask));

            var checkTaskProtocols = protocolsExtractor.ExtractFrom(checkTask);
            var result = GetCommonVariables(dc, checkTask);
            // Counts protocols across all documents; for example, two documents with 3 and 2
            // protocols give 5.
            result["ProtocolsCount"] = checkTaskProtocols.Length;
            result["ProtocolTypesWithErrors"] = GetProtocolTypesWithErrorsValue(checkTaskProtocols);
            return result;
        }

        public IDictionary<string, VariableValue> GetProtocolVariables(CheckTask checkTask, CheckProtocol checkProtocol, int protocolIndex)
        {
            if (checkTask == null)
                throw new ArgumentNullException(nameof(checkTask));
            if (checkProtocol == null)
                throw new ArgumentNullException(nameof(checkProtocol));

            // A fresh dictionary without the common variables. Its keys are distinct, so the
            // initializer's Add calls cannot collide, and protocolIndex is used exactly as given.
            return new Dictionary<string, VariableValue>
            {
                {"TaskId", checkTask.Id},
                {"Index", protocolIndex},
                {"Type", checkProtocol.Type},
                {"WarningsCount", checkProtocol.Warnings},
                {"WarningMessages", ExtractMessagesOfLevel("warning", checkProtocol)},
                {"ErrorsCount", checkProtocol.Errors},
                {"ErrorMessages", ExtractMessagesOfLevel("error", checkProtocol)}
            };
        }

        private IDictionary<string, VariableValue> GetCommonVariables(IDC dc, CheckTask checkTask)
        {
            // Keys assigned after the merge replace any same-named keys from the collector, so
            // these values win.
            IDictionary<string, VariableValue> result = dictionaryTools.Merge(dcMetricsVariablesCollector.Collect(dc));
            result["DCType"] = $"{dc.DCType}";
            result["NeedWarrantFlag"] = needWarrantFlagVariableGetter.GetFor(dc);
            result["TaskId"] = checkTask.Id;
            // TraceId is null when the task has no response headers; otherwise it is whatever
            // GetOrDefault returns for the trace id header.
            result["TraceId"] = checkTask.ResponseHeaders?.GetOrDefault(KE.API.Tools.Http.HttpResponseHeader.XKonturTraceId);
            return result;
        }

        private string GetSignCertificateType(IDC dc)
        {
            // The certificate is looked up for the DC's account and wrapped in a Certificate so
            // the detector can classify it. The detector's result is sent as its ToString text.
            var signCertificate = signCertificateProvider.GetCertificate(dc.GetAccount(), dc);
            return certificateTypeDetector.Detect(new Certificate(signCertificate)).ToString();
        }

        private string GetProtocolTypesWithErrorsValue(CheckProtocol[] checkTaskProtocols)
        {
            // Keeps protocols with at least one error and a non-blank type, deduplicated by exact
            // string match. Example: types A (2 errors), B (0), A (1) and blank (3) leave only A.
            var protocolTypesWithErrors = checkTaskProtocols
                                          .Where(x => x.Errors > 0)
                                          .Where(x => !string.IsNullOrWhiteSpace(x.Type))
                                          .Select(x => x.Type)
                                          .Distinct()
                                          .ToArray();

            // An empty set is reported as the literal 'None' rather than an empty string; two
            // types A and C give 'A|C'.
            return protocolTypesWithErrors.Length == 0 ? "None" : string.Join("|", protocolTypesWithErrors);
        }

        private string ExtractMessagesOfLevel(string level, CheckProtocol checkProtocol)
        {
            // Selects the messages of logs whose Level matches the given level through
            // EqualsIgnoreCase. With no match, the join yields an empty string.
            var messages =
                from checkLog in checkProtocol.Logs
                where checkLog.Level.EqualsIgnoreCase(level)
                select checkLog.Message;

            return string.Join("|", messages);
        }

        [NotNull] private readonly IDCMetricsVariablesCollector dcMetricsVariablesCollector;
        [NotNull] private readonly IDictionaryTools dictionaryTools;
        [NotNull] private readonly IProtocolsExtractor protocolsExtractor;
        [NotNull] private readonly ISignCertificateProvider<IDC> signCertificateProvider;
        [NotNull] private readonly ICertificateTypeDetector certificateTypeDetector;
        [NotNull] private readonly INeedWarrantFlagVariableGetter needWarrantFlagVariableGetter;
    }
}
