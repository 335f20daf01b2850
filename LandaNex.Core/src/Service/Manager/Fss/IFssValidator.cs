/*
 * Declares checks that relate an FSS registration number and an organization's InnKpp to a
 * certificate. It also builds a mismatch error message from a certificate.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Fss
{
    public interface IFssValidator
    {
        bool FssRegnumDoesNotMatchCertificate(string regnumber, Certificate certificate);
        bool FssCertificateMatchInn(Certificate certificate, InnKpp organizationInnKpp);
        string CreateFssRegnumMismatchErrorMessage(Certificate certificate);
        bool FssCertificateIsEmptyButFssRegnumIsFilled(Certificate certificate, string regnumber);
    }
}
