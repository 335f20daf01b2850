/*
 * A package receiver that also rates a package's actuality as one of the three Actuality values.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr
{
    public interface IFnsGprPackagesReceiver : IPackageReceiver
    {
        //Узнать актуальность пакета
        Actuality GetActuality([NotNull] PackageInfo packageInfo);
    }
}
