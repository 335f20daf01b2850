/*
 * Sends web editor usage events to the metrics service. Each public method builds a variable
 * dictionary for a document circulation, starting from the extractor's common variables. It then
 * sends one event through the fluent metrics builder, for the circulation's account together with
 * its head organization. Link and button clicks go to the User topic, while editor-open outcomes
 * go to the System topic through one private overload. A null circulation throws
 * ArgumentNullException before anything is sent.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using Reporting.Api.Models.Info.Event;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Metrics
{
    public class LandaNexWebEditorFormMetricsSender : IKELiteWebEditorFormMetricsSender
    {
        public LandaNexWebEditorFormMetricsSender(
            [NotNull] IKELiteWebEditorMetricsVariablesExtractor variablesExtractor,
            [NotNull] IDictionaryTools dictionaryTools,
            [NotNull] IMetricsSender metricsSender)
        {
            this.variablesExtractor = variablesExtractor ?? throw new ArgumentNullException(nameof(variablesExtractor));
            this.dictionaryTools = dictionaryTools ?? throw new ArgumentNullException(nameof(dictionaryTools));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
        }

        public void SubmitClickOnTheLinkEvent(Guid eventId, [NotNull] IDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));

            var commonVariables = variablesExtractor.ExtractCommonVariables(eventId, dc);
            var specificVariables = variablesExtractor.ExtractClickOnTheLinkEventVariables(dc);
            // For link clicks, the status and check result variables from the click extractor are
            // combined with the common set by the dictionary tools.
            var allVariables = dictionaryTools.Merge(commonVariables, specificVariables);

            var account = dc.Account;

            metricsSender
                .Event
                .WithTopicKey(MetricsConstant.Topic.User)
                .WithEventPath(
                    MetricsConstant.Event.Category.LandaNexWebEditor,
                    MetricsConstant.Event.Action.ClickOnTheLink)
                .WithVariables(allVariables)
                .ForAccountWithHeadOrg(account)
                .Send();
        }

        /// <summary>
        /// Button clicks carry only the common variables; which button was pressed is told apart by
        /// the label added as the third part of the event path.
        /// </summary>
        public void SubmitClickOnTheButtonEvent(Guid eventId, [NotNull] IDC dc, MetricsConstant.Event.Label buttonLabel)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));

            var account = dc.Account;

            metricsSender
                .Event
                .WithTopicKey(MetricsConstant.Topic.User)
                .WithEventPath(
                    MetricsConstant.Event.Category.LandaNexWebEditor,
                    MetricsConstant.Event.Action.ClickOnTheButton,
                    buttonLabel)
                .WithVariables(variablesExtractor.ExtractCommonVariables(eventId, dc))
                .ForAccountWithHeadOrg(account)
                .Send();
        }

        /// <summary>
        /// Used when the editor opened: the status is fixed to Success and the editor's document id
        /// is recorded. A Guid as the third argument selects this overload over the status one.
        /// </summary>
        public void SubmitOpenWebEditorEvent(Guid eventId, IDC dc, Guid documentIdInEditor)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));

            var variables = variablesExtractor.ExtractCommonVariables(eventId, dc);
            // These keys are added to the fresh dictionary the extractor returns, and none of them
            // clash with its common keys.
            variables["OpenEditorOperationStatus"] = OpenEditorOperationStatus.Success.ToString();
            variables["DocumentIdInEditor"] = documentIdInEditor;

            SubmitOpenWebEditorEvent(variables, dc);
        }

        /// <summary>
        /// Used for other outcomes. The status is stored by name, and ExceptionMessage holds the
        /// exception's message, or Empty when no exception is given.
        /// </summary>
        public void SubmitOpenWebEditorEvent(Guid eventId, IDC dc, OpenEditorOperationStatus openEditorOperationStatus, Exception exception = null)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));

            var variables = variablesExtractor.ExtractCommonVariables(eventId, dc);
            variables["OpenEditorOperationStatus"] = openEditorOperationStatus.ToString();
            variables["ExceptionMessage"] = exception?.Message ?? "Empty";

            SubmitOpenWebEditorEvent(variables, dc);
        }

        /// <summary>
        /// Shared sender for both open-editor overloads; unlike the click events it uses the System
        /// topic.
        /// </summary>
        private void SubmitOpenWebEditorEvent(
            [NotNull] IDictionary<string, VariableValue> variables,
            [NotNull] IDC dc)
        {
            var account = dc.Account;

            metricsSender
                .Event
                .WithTopicKey(MetricsConstant.Topic.System)
                .WithEventPath(
                    MetricsConstant.Event.Category.LandaNexWebEditor,
                    MetricsConstant.Event.Action.OpenWebEditor)
                .WithVariables(variables)
                .ForAccountWithHeadOrg(account)
                .Send();
        }

        private readonly IKELiteWebEditorMetricsVariablesExtractor variablesExtractor;
        private readonly IDictionaryTools dictionaryTools;
        private readonly IMetricsSender metricsSender;
    }
}
