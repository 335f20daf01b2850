/*
 * Handles the upload step of the PFR Format4 sender for letter packages, while the manager and web
 * transport dependencies pass unchanged to the base constructor.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PfrLetters
{
    public class PfrLetterSender : PfrPackageFormat4Sender, IPfrLetterSender
    {
        public PfrLetterSender(IDCManager dcManager,
                               IReceivedPackageManager receivedPackageManager,
                               [NotNull] IWebTransportFactory webTransportFactory)
            : base(dcManager, receivedPackageManager, webTransportFactory)
        {
        }

        protected override SendPackageFormat4Response SendPackage(IKEWebService webService, byte[] data, ISubject sender)
        {
            // The organization id comes from the sending subject through the inherited
            // GetOrganizationId, and the service's response is returned to the base sender as is.
            return webService.SendPfrLetterPackage(GetOrganizationId(sender), data);
        }
    }
}
