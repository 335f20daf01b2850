/*
 * Plugs PFR package retrieval into PackageFormat4RequesterBase by handing it the web transport
 * factory and the format-4 transformer. The override looks up the package's organization in the
 * account's PfrOrganizations, sends that organization's id and the package id to GetPFRPackage,
 * and returns the bytes.
 */
using JetBrains.Annotations;


using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Format4
{
    public class PfrPackageFormat4Requester : PackageFormat4RequesterBase, IPfrPackageFormat4Requester
    {
        public PfrPackageFormat4Requester([NotNull] IWebTransportFactory webTransportFactory,
                                          [NotNull] IPackageTransformerFormat4 packageTransformer)
            : base(webTransportFactory, packageTransformer)
        {
        }

        protected override byte[] RequestPackage(IKEWebService webService, IAccount account, PackageInfo packageInfo)
        {
            // The explicit cast throws InvalidCastException for any PackageInfo that is not a
            // PFRPackageInfo.
            var pfrPackageInfo = (PFRPackageInfo)packageInfo;
            return webService.GetPFRPackage(account.PfrOrganizations.Get(pfrPackageInfo.GetOrganizationId()).GetOrganizationId(), packageInfo.PackageId);
        }
    }
}
