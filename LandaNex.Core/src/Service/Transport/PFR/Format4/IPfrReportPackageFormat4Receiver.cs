/*
 * Turns a received Format4 package, with its package info and owning account, into a document
 * circulation.
 */
using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Format4
{
    public interface IPfrReportPackageFormat4Receiver
    {
        IDC Receive(Package package, PackageInfo packageInfo, IAccount account);
    }
}
