namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public static class PFRReportDCAvailability
    {
        /// <summary>
        /// Send, remove and check are allowed for New, for the range Send through SendError and for the
        /// outcomes of a finished check, CheckedErrors through CheckedOK. The ranges depend on the enum's
        /// declaration order.
        /// </summary>
        public static bool CanSend(PFRReportDCStatus status) => status == PFRReportDCStatus.New || (status >= PFRReportDCStatus.Send && status <= PFRReportDCStatus.SendError) || (status >= PFRReportDCStatus.CheckedErrors && status <= PFRReportDCStatus.CheckedOK);
        public static bool CanRemove(PFRReportDCStatus status) => status == PFRReportDCStatus.New || (status >= PFRReportDCStatus.Send && status <= PFRReportDCStatus.SendError) || (status >= PFRReportDCStatus.CheckedErrors && status <= PFRReportDCStatus.CheckedOK);
        public static bool CanCheck(PFRReportDCStatus status) => status == PFRReportDCStatus.New || (status >= PFRReportDCStatus.Send && status <= PFRReportDCStatus.SendError) || (status >= PFRReportDCStatus.CheckedErrors && status <= PFRReportDCStatus.CheckedOK);
        public static bool CanPrint(PFRReportDCStatus status) => true;
        /// <summary>
        /// Only these two final outcomes are archived automatically. Any status except New can be
        /// archived by hand.
        /// </summary>
        public static bool IsAutoArchivable(PFRReportDCStatus status) => status == PFRReportDCStatus.ProtocolPositive || status == PFRReportDCStatus.ProtocolNotPositive;
        public static bool IsArchivable(PFRReportDCStatus status) => status != PFRReportDCStatus.New;
    }
}
