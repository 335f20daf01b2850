/*
 * Declares extracting a form name from an IDC; the result may be null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Metrics
{
    public interface IFormNameExtractor
    {
        [CanBeNull]
        string Extract([NotNull] IDC dc);
    }
}
