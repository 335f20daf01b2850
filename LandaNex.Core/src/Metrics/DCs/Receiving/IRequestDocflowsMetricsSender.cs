/*
 * Records metrics around requesting docflows: button clicks, each tagged with the current tab
 * name, which may be null, and for the two per-account buttons also with the account; an event for
 * a docflows list request; and events for a request job's completion and for showing its detailed
 * error.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving
{
    public interface IRequestDocflowsMetricsSender
    {
        void SubmitClickCheckAndReceiveButtonEvent([CanBeNull] string currentTabName);
        void SubmitClickSendAndReceiveButtonEvent([CanBeNull] string currentTabName);
        void SubmitClickReceiveForActiveAccountsButtonEvent([CanBeNull] string currentTabName);
        void SubmitClickReceiveForAccountButtonEvent([CanBeNull] string currentTabName, [NotNull] IAccount account);
        void SubmitClickReceiveWithSelectPeriodButtonEvent([CanBeNull] string currentTabName, [NotNull] IAccount account);

        /// <summary>
        /// The change time bounds are nullable UTC values, and the timestamps and the account may
        /// be null, so any bound can be left unset in the event.
        /// </summary>
        void TrySubmitRequestDocflowsListEvent(
            Guid eventId,
            RequestType requestType,
            DCType dcType,
            DateTime? lastChangeDateTimeUTCFrom,
            DateTime? lastChangeDateTimeUTCTo,
            [CanBeNull] string timestampFrom,
            [CanBeNull] string timestampTo,
            [CanBeNull] IAccount account);

        void TrySubmitRequestDocflowJobCompletionEvent([NotNull] RequestLandaNexDocflowJobBase job);
        void TrySubmitShowDetailedErrorEvent([NotNull] RequestLandaNexDocflowJobBase job);
    }
}
