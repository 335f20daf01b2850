/*
 * Pairs two conversions, from a docflow type string to a PackageInfoTypeMark and back again, with
 * non-null input and output on both, per the annotations.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Infos
{
    public interface IPackageInfoTypeMarkConverter
    {
        [NotNull]
        PackageInfoTypeMark ConvertDocflowTypeToPackageInfoTypeMark([NotNull] string docflowType);

        [NotNull]
        string ConvertPackageInfoTypeMarkToDocflowType([NotNull] PackageInfoTypeMark packageInfoTypeMark);
    }
}
