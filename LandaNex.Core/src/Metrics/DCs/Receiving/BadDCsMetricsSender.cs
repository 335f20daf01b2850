/*
 * Sends metrics events for the window that lists documents which failed to load, and for the retry
 * button in the document view. Each public method builds an event through the fluent chain on the
 * injected IMetricsSender: topic key, then a category/action/label/view path, then variables, then
 * Send. Opening the window goes to the UI topic with no label and no variables. Button clicks go
 * to the User topic and carry the event ID, plus the count of failed documents when the click
 * happens in the window.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;
using static TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.MetricsConstant.Event;

using Reporting.Api.Models.Info.Event;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving
{
    public class BadDCsMetricsSender : IBadDCsMetricsSender
    {
        public BadDCsMetricsSender([NotNull]IMetricsSender metricsSender)
        {
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
        }

        public void SubmitShowBadDCInfosFormEvent()
        {
            metricsSender.Event
                         .WithTopicKey(MetricsConstant.Topic.UI)
                         .WithEventPath(Category.UnloadedDocuments, MetricsConstant.Event.Action.ShowForm, null, View.UnloadedDocumentsWindow)
                         .WithVariables(null)
                         .Send();
        }

        /// <summary>
        /// Retry, Remove and Copy differ only in the label they pass to the shared helper, so
        /// adding another window button means adding one more wrapper with its label.
        /// </summary>
        public void SubmitClickRetryButtonInBadDCInfosFormEvent(Guid eventId, int badDCsCount)
        {
            SubmitClickOnTheButtonInBadDCInfosFormEvent(Label.RetryButton, eventId, badDCsCount);
        }

        public void SubmitClickRemoveButtonInBadDCInfosFormEvent(Guid eventId, int badDCsCount)
        {
            SubmitClickOnTheButtonInBadDCInfosFormEvent(Label.RemoveButton, eventId, badDCsCount);
        }

        public void SubmitClickCopyButtonInBadDCInfosFormEvent(Guid eventId, int badDCsCount)
        {
            SubmitClickOnTheButtonInBadDCInfosFormEvent(Label.CopyButton, eventId, badDCsCount);
        }

        /// <summary>
        /// Unlike the window clicks, this event is tagged with the document view and carries no
        /// Count variable.
        /// </summary>
        public void SubmitClickRetryButtonInDocumentViewEvent(Guid eventId)
        {
            var variables = new Dictionary<string, VariableValue>
            {
                {"EventID", eventId}
            };
            metricsSender.Event
                         .WithTopicKey(MetricsConstant.Topic.User)
                         .WithEventPath(Category.UnloadedDocuments, MetricsConstant.Event.Action.ClickOnTheButton, Label.RetryButton, View.DocumentView)
                         .WithVariables(variables)
                         .Send();
        }

        /// <summary>
        /// The Guid and the int become VariableValue entries by implicit conversion in the
        /// dictionary initializer, stored under the fixed keys EventID and Count.
        /// </summary>
        private void SubmitClickOnTheButtonInBadDCInfosFormEvent(Label buttonLabel, Guid eventId, int badDCsCount)
        {
            var variables = new Dictionary<string, VariableValue>
            {
                {"EventID", eventId},
                {"Count", badDCsCount},
            };
            metricsSender.Event
                         .WithTopicKey(MetricsConstant.Topic.User)
                         .WithEventPath(Category.UnloadedDocuments, MetricsConstant.Event.Action.ClickOnTheButton, buttonLabel, View.UnloadedDocumentsWindow)
                         .WithVariables(variables)
                         .Send();
        }

        private readonly IMetricsSender metricsSender;
    }
}
