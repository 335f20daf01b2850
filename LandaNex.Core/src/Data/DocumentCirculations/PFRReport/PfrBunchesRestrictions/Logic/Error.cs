/*
 * Rule whose problem is always an error with its message, whatever bunches it receives; the period
 * predicate is passed through to the base analyzer.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions.Logic
{
    internal class Error : ProblemAnalyzer
    {
        public Error(string message, Func<LandaNexDatePeriod, bool> isPeriodApply)
            : base(t => new Problem(message, ProblemType.Error), isPeriodApply)
        {
        }
    }
}
