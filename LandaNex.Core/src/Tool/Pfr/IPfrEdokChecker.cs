/*
 * Tells by a bool result whether a non-null IDC counts as Edok.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Pfr
{
    public interface IPfrEdokChecker
    {
        bool IsEdok([NotNull] IDC dc);
    }
}
