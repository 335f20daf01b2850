/*
 * Stat report document with a form name that may be null, period bounds and an OKPO code.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public interface IStatReportDocument : IHasGfvDocument
    {
        [CanBeNull]
        string FormName { get; }
        DateTime BeginPeriod { get; }
        DateTime EndPeriod { get; }
        string OKPO { get; }
    }
}
