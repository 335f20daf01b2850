/*
 * Read-only shape of an Fss report document: its period bounds, registration, subordinate and
 * correction numbers, and form name. GetActualRegNumber returns a registration number separately
 * from the RegNumber property.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss
{
    public interface IFssReportDocument : IHasGfvDocument
    {
        [Obsolete("Когда-то планировался под fss-id, в данный момент не используется. Чтобы узнать fss-id обратись к IFssDC.FssId")]
        string ReportId { get; set; }

        DateTime BeginPeriod { get; }
        DateTime EndPeriod { get; }
        string RegNumber { get; }
        string DopNumber { get; }
        string SubordinateCode { get; }
        string NumCorr { get; }
        string GetActualRegNumber();
        string FormName { get; }
    }
}
