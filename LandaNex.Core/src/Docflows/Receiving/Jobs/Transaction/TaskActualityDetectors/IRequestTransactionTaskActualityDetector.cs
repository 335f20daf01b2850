/*
 * IsActual gives a yes/no answer from a non-null PackageInfo. The interface is generic over a TDC
 * that must implement IDC.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Transaction.TaskActualityDetectors
{
    public interface IRequestTransactionTaskActualityDetector<TDC> where TDC : IDC
    {
        bool IsActual([NotNull] PackageInfo packageInfo);
    }
}
