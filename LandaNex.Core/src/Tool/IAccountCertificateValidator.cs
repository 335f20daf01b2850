/*
 * Reports an account's certificate status as the CertificateStatus nested in
 * AccountCertificateValidator.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public interface IAccountCertificateValidator
    {
        AccountCertificateValidator.CertificateStatus GetAccountCertificateStatus(IAccount account);
    }
}
