/*
 * Stages of an Fns534 report circulation, numbered in steps of ten from New (0) to
 * NonFormalProtocol (120). Each value is explicit, so reordering the members does not change their
 * numbers.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534
{
    // ReSharper disable InconsistentNaming
    public enum Fns534ReportDCStatus
    {
        New = 0,
        CheckProcessing = 10,
        CheckedErrors = 20,
        CheckedWarnings = 30,
        CheckedOK = 40,
        Sent = 50,
        DeliveryFailed = 60,
        Delivered = 70,
        Accepted = 80,
        AcceptanceFailed = 90,
        Processed = 100,
        ProcessingFailed = 110,
        NonFormalProtocol = 120,
    }
    // ReSharper restore InconsistentNaming
}
