/*
 * Submits events from the bad DC infos form: its display, and retry, remove and copy clicks with
 * an event id and bad DC count, plus a retry click in document view.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving
{
    public interface IBadDCsMetricsSender
    {
        void SubmitShowBadDCInfosFormEvent();
        void SubmitClickRetryButtonInBadDCInfosFormEvent(Guid eventId, int badDCsCount);
        void SubmitClickRemoveButtonInBadDCInfosFormEvent(Guid eventId, int badDCsCount);
        void SubmitClickCopyButtonInBadDCInfosFormEvent(Guid eventId, int badDCsCount);
        void SubmitClickRetryButtonInDocumentViewEvent(Guid eventId);
    }
}
