/*
 * Requests PFR letter packages by passing the letter-specific Format4 requester and package
 * receiver, together with the shared DC, bad-transaction, organization-check and received-package
 * managers, to RequestPackageFormat4TaskBase. It adds no behaviour of its own.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PfrLetters;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PfrLetters
{
    internal class RequestPfrLetterPackageTask : RequestPackageFormat4TaskBase
    {
        public RequestPfrLetterPackageTask(
            IDCManager dcManager,
            IBadTransactionInfoManager badTransactionInfoManager,
            IDCOrganizationChecker dcOrganizationChecker,
            IPfrLetterPackageFormat4Requester packageFormat4Requester,
            IPfrLetterPackageReceiver packageReceiver,
            IReceivedPackageManager receivedPackageManager)
            : base(
                dcManager,
                badTransactionInfoManager,
                dcOrganizationChecker,
                packageFormat4Requester,
                packageReceiver,
                receivedPackageManager)
        {
        }
    }
}
