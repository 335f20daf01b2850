/*
 * Rejects an ION circulation whose request names a taxpayer INN/KPP that none of the account's FNS
 * organizations carries, by throwing a missing-organization exception. A null account passes
 * without any check.
 */
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    public class FnsIonPayerOrganizationChecker : IFnsIonPayerOrganizationChecker
    {
        public void CheckOrganizationExists(IFnsIonDC dc, bool addCommentIfNotExist = false)
        {
            var account = dc.Account;
            var requestDocument = dc.GetRequest();
            var payerInnKpp = requestDocument.GetInnKpp();
            // Despite its name, this flag is true in the failing case: an account exists and no
            // organization matches. An account with no organizations also fails, since All is true
            // on an empty sequence.
            var isValidOrganization = account != null
                                      && account.FnsOrganizations.All(org => org.GetInnKpp() != payerInnKpp);
            if (isValidOrganization)
            {
                // The sender passed on is the account's head organization, or the request's own
                // sender when there is none.
                throw new FnsIonRequestMissingPayerOrganizationException(
                    payerInnKpp,
                    account.FindHeadOrganization()?.GetInnKpp() ?? requestDocument.SenderInnKpp, addCommentIfNotExist);
            }
        }
    }
}
