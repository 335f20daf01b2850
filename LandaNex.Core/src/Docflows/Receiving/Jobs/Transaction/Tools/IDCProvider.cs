/*
 * GetOrCreateDC returns a non-null TDC for a package and transaction. The out modifier makes TDC
 * covariant, so for a reference type the provider converts to IDCProvider<IDC>.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Transaction.Tools
{
    public interface IDCProvider<out TDC> where TDC : IDC
    {
        [NotNull]
        TDC GetOrCreateDC(bool isInitialTransaction, [NotNull] PackageInfo packageInfo, [NotNull] LandaNexTransaction transaction);
    }
}
