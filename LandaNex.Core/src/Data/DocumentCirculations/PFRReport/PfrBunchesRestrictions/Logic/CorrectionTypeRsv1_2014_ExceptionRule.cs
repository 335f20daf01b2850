/*
 * Variant of the correction exception rule. The message drops from error to warning only when
 * every bunch is a correction and, for RSV descriptors, its RSV-1 correction type is not 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions.Logic
{
    internal class CorrectionTypeRsv1_2014_ExceptionRule : ProblemAnalyzer
    {
        public CorrectionTypeRsv1_2014_ExceptionRule(string message, Func<LandaNexDatePeriod, bool> isPeriodApply)
            : this(message, isPeriodApply, new PfrBunchCorrectionDetector())
        {
        }

        public CorrectionTypeRsv1_2014_ExceptionRule(string message, Func<LandaNexDatePeriod, bool> isPeriodApply, IPfrBunchCorrectionDetector correctionDetector)
            : base(bunches => Analyze(correctionDetector, bunches, message), isPeriodApply)
        {
        }

        private static Problem Analyze(IPfrBunchCorrectionDetector correctionDetector, IEnumerable<IPfrBunchDescriptor> bunches, string message)
        {
            // For example, a correction bunch whose Rsv1CorrectionType is 2 makes the whole set an
            // error, while an empty set yields a warning.
            if (!bunches.All(descriptor => correctionDetector.IsCorrection(descriptor) && !CorrectionTypeIsEqualTo(descriptor, 2)))
                return new Problem(message, ProblemType.Error);
            return new Problem(message, ProblemType.Warning);
        }

        private static bool CorrectionTypeIsEqualTo(IPfrBunchDescriptor pfrBunchDescriptor, int value)
        {
            // Bunches that are not RSV descriptors never match, so they count as not equal to 2.
            var rbd = pfrBunchDescriptor as IRsvPfrBunchDescriptor;
            return rbd != null && rbd.Rsv1CorrectionType == value;
        }
    }
}
