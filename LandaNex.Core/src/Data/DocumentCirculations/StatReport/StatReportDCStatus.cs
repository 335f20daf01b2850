/*
 * Stat report states take implicit values 0 to 7, then ProtocolFailed is set explicitly to 9, so
 * no member has the value 8.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public enum StatReportDCStatus
    {
        New,
        CheckedErrors,
        CheckedWarnings,
        CheckedOK,
        Sent,
        Delivered,
        DeliveryFailed,
        ProtocolSuccess,
        ProtocolFailed = 9
    }
}
