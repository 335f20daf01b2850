/*
 * Declares deciding whether a possibly null IDC can be edited in the web editor.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor
{
    public interface IKELiteWebEditingPossibilityDetector
    {
        bool IsEditable([CanBeNull] IDC dc);
    }
}
