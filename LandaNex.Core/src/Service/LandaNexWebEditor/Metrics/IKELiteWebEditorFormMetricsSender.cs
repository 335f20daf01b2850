/*
 * Declares sending web editor metrics events for an IDC, each tagged with an event id: link
 * clicks, button clicks with a label, and opening the editor, reported either with the editor
 * document id or with a status and an optional exception.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Metrics
{
    public interface IKELiteWebEditorFormMetricsSender
    {
        void SubmitClickOnTheLinkEvent(Guid eventId, [NotNull] IDC dc);

        void SubmitClickOnTheButtonEvent(Guid eventId, [NotNull]IDC dc, MetricsConstant.Event.Label buttonLabel);

        void SubmitOpenWebEditorEvent(Guid eventId, [NotNull] IDC dc, Guid documentIdInEditor);

        void SubmitOpenWebEditorEvent(Guid eventId, [NotNull] IDC dc, OpenEditorOperationStatus openEditorOperationStatus, [CanBeNull] Exception exception = null);
    }
}
