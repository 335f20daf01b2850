/*
 * Extends the common circulation descriptor with stat report details: the status and which of
 * three notification kinds the circulation has, namely confirmation, first-version protocol and
 * second-version protocol. All values are set once in the constructor, and outside code can only
 * read them.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat
{
    public class StatReportDCDescriptor : DCDescriptor
    {
        /// <summary>
        /// Passes id and sendTimeIsNull to the base descriptor and keeps the rest itself.
        /// </summary>
        public StatReportDCDescriptor(Guid id, bool sendTimeIsNull,
                                      StatReportDCStatus status,
                                      bool hasConfirmationNotification, bool hasProtocolNotification, bool hasProtocolV2Notification)
            : base(id, sendTimeIsNull)
        {
            Status = status;
            HasConfirmationNotification = hasConfirmationNotification;
            HasProtocolNotification = hasProtocolNotification;
            HasProtocolV2Notification = hasProtocolV2Notification;
        }

        public StatReportDCStatus Status { get; private set; }
        public bool HasConfirmationNotification { get; private set; }
        public bool HasProtocolNotification { get; private set; }
        public bool HasProtocolV2Notification { get; private set; }
    }
}
