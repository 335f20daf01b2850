/*
 * Converts a DC into a type string, which is annotated non-null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters
{
    public interface IDCTypeConverter
    {
        [NotNull]
        string Convert([NotNull] IDC dc);
    }
}
