/*
 * Builds an FNS GPR package receiver for a given package and account. The result is never null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr
{
    public interface IFnsGprPackagesReceiverFactory
    {
        [NotNull]
        IFnsGprPackagesReceiver Create(PackageInfo packageInfo, IAccount account);
    }
}
