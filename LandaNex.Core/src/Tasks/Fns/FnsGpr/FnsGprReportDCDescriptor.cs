/*
 * Descriptor holding a circulation id (through DCDescriptor), its FNS 534 status and whether any
 * FnsGpr notification document exists. Its properties are set only in the constructor.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.FnsGpr
{
    public class FnsGprReportDCDescriptor : DCDescriptor
    {
        public FnsGprReportDCDescriptor(Guid id, Fns534ReportDCStatus status, bool hasNotificationDocument)
            : base(id)
        {
            Status = status;
            HasNotificationDocument = hasNotificationDocument;
        }

        public Fns534ReportDCStatus Status { get; private set; }

        public bool HasNotificationDocument { get; private set; }
    }
}
