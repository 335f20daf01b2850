/*
 * Supplies the download step of the Format4 package requester for PFR letter packages: given the
 * web service, account and package record from the base class, it resolves the package's
 * organization and returns the raw package bytes.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PfrLetters
{
    public class PfrLetterPackageFormat4Requester : PackageFormat4RequesterBase, IPfrLetterPackageFormat4Requester
    {
        public PfrLetterPackageFormat4Requester([NotNull] IWebTransportFactory webTransportFactory, [NotNull] IPackageTransformerFormat4 packageTransformer)
            : base(webTransportFactory, packageTransformer)
        {
        }

        protected override byte[] RequestPackage(IKEWebService webService, IAccount account, PackageInfo packageInfo)
        {
            // The cast throws InvalidCastException for any other PackageInfo type, so callers must
            // pass PFR letter package records only.
            var info = (PfrLetterPackageInfo)packageInfo;
            // The organization id stored on the package selects the account's PFR organization,
            // and that organization's own id is sent with the package id.
            var organization = account.PfrOrganizations.Get(info.GetOrganizationId());
            return webService.GetPfrLetterPackage(organization.GetOrganizationId(), packageInfo.PackageId);
        }
    }
}
