/*
 * Returns the Inspection for a non-null IDC; the result is declared non-null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public interface IDCInspectionGetter
    {
        [NotNull]
        Inspection GetFor([NotNull] IDC dc);
    }
}
