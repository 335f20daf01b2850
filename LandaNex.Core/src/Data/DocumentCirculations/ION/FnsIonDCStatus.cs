/*
 * Ordered ION circulation states with implicit values from zero, so inserting a member renumbers
 * every later one.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    public enum FnsIonDCStatus
    {
        New,
        CheckedErrors,
        CheckedWarnings,
        CheckedOK,
        Sent,
        Delivered,
        DeliveredFailed,
        Protocol,
        Accepted,
        AcceptanceFailed,
        Response,
        Rejected,
    }
}
