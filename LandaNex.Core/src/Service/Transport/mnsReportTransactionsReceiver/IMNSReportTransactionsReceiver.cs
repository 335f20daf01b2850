/*
 * Receives an MNS report document circulation for an account from a transaction and package
 * description.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.mnsReportTransactionsReceiver
{
    public interface IMNSReportTransactionsReceiver
    {
        MNSReportDC Receive(IAccount account, MNSReportTransactionInfo transactionInfo, PackageInfo packageInfo);
    }
}
