/*
 * Receives an ExternPackage for an account into a docflow container, checks whether a package is
 * actual, and lists the transaction names it handles; out TDC makes the interface covariant.
 */
using JetBrains.Annotations;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi
{
    public interface IExternApiPackageReceiver<out TDC>
        where TDC : IDC
    {
        TDC Receive([NotNull] ExternPackage package, PackageInfo packageInfo, [NotNull] IAccount account);
        bool IsActual([NotNull] PackageInfo packageInfo);

        string[] TransactionNames { get; }
    }
}
