/*
 * Lists the docflow type strings that correspond to one DCType, returned as a non-null array.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.Detectors
{
    public interface IDocflowTypeDetector
    {
        [NotNull]
        string[] DetectFor(DCType dcType);
    }
}
