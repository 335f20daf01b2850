/*
 * Returns the docflow type identifiers that belong to one DCType, as a new array on each call, so
 * a caller may change its copy.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.Detectors;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.Detectors
{
    public class DocflowTypeDetector : IDocflowTypeDetector
    {
        public string[] DetectFor(DCType dcType)
        {
            switch(dcType)
            {
            case DCType.Fns:
                return new[] {DocflowType.Fns534Report};
            case DCType.Pfr:
                return new[] {DocflowType.PfrReport};
            case DCType.Fss:
                return new[] {DocflowType.FssReport};
            case DCType.Stat:
                return new[] {DocflowType.StatReport};
            case DCType.Letter:
                // Letter is the only kind mapped to two docflow types, the PFR letter and the PFR
                // CU letter, so callers must handle more than one entry.
                return new[] {DocflowType.PfrLetter, DocflowType.PfrCuLetter};
            case DCType.Ion:
                return new[] {DocflowType.Fns534Ion};
            case DCType.Fns534Submission:
                return new[] {DocflowType.Fns534Submission};
            case DCType.Sfr:
                return new[] {DocflowType.SfrReport};
            default:
                // Any DCType without a case, such as a newly added enum member, throws here.
                throw new ArgumentException(string.Format("Неподдерживаемый тип ДО: '{0}'", dcType), nameof(dcType));
            }
        }
    }
}
