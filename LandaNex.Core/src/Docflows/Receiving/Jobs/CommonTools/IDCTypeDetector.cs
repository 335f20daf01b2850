/*
 * Determines the DCType of a received docflow model; DCType is a value type, so the result cannot
 * be null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.CommonTools
{
    public interface IDCTypeDetector
    {
        DCType DetectFor([NotNull] LandaNexDocflow docflow);
    }
}
