using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public class PfrReportDCDescriptor : DCDescriptor
    {
        public PfrReportDCDescriptor(
            Guid id,
            bool sendTimeIsNull,
            PFRReportDCStatus status,
            bool hasProtocolReceipt
        )
            : base(id, sendTimeIsNull)
        {
            Status = status;
            HasProtocolReceipt = hasProtocolReceipt;
        }

        public PFRReportDCStatus Status { get; }
        public bool HasProtocolReceipt { get; }

        /// <summary>
        /// True only for statuses from CheckProcessing through CheckedOK inclusive, so it
        /// depends on the numeric order of the enum values; reordering the enum changes this
        /// result.
        /// </summary>
        public bool HasCheckStatus
// ReSharper disable ArrangeMissingParentheses
// ReSharper disable IdentifierTypo
        {
            get { return Status >= PFRReportDCStatus.CheckProcessing && Status <= PFRReportDCStatus.CheckedOK; }
// ReSharper restore IdentifierTypo
        }
// ReSharper restore ArrangeMissingParentheses
    }
}
