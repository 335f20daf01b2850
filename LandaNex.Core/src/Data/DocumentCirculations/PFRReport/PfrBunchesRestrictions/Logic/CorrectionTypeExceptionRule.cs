/*
 * Rule that reports its message as an error unless every bunch is detected as a correction, in
 * which case the same message is only a warning. The two-argument constructor supplies the default
 * detector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions.Logic
{
    internal class CorrectionTypeExceptionRule : ProblemAnalyzer
    {
        public CorrectionTypeExceptionRule(string message, Func<LandaNexDatePeriod, bool> isPeriodApply)
            : this(message, isPeriodApply, new PfrBunchCorrectionDetector())
        {
        }

        public CorrectionTypeExceptionRule(string message, Func<LandaNexDatePeriod, bool> isPeriodApply, IPfrBunchCorrectionDetector correctionDetector)
            : base(bunches => Analyze(correctionDetector, bunches, message), isPeriodApply)
        {
        }

        /// <summary>
        /// This returns a problem for any input, and only its severity varies. An empty bunch set
        /// passes All and so yields a warning.
        /// </summary>
        private static Problem Analyze([CanBeNull] IPfrBunchCorrectionDetector correctionDetector, IEnumerable<IPfrBunchDescriptor> bunches, string message)
        {
            // A null detector falls back to the default PfrBunchCorrectionDetector instead of
            // failing.
            if (correctionDetector == null)
                correctionDetector = new PfrBunchCorrectionDetector();
            if (!bunches.All(correctionDetector.IsCorrection))
                return new Problem(message, ProblemType.Error);
            return new Problem(message, ProblemType.Warning);
        }
    }
}
