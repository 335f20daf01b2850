/*
 * Creates a package receiver for one DC type, based on a transaction name string.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface IReceiverFactory<TDC> where TDC : IDC
    {
        IExternApiPackageReceiver<TDC> CreateReceiver(string transactionName);
    }
}
