/*
 * Check states in declared order: New, Uploading, Checking, Checked, CheckFailed.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    public enum CheckPfrDCStatus
    {
        New,
        Uploading,
        Checking,
        Checked,
        CheckFailed
    }
}
