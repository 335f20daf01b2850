/*
 * Checks a typed FSS registration number and an organization's INN against the values that
 * ICertificateHelper reads from a certificate, and builds the error text for a registration-number
 * mismatch.
 */
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Helpers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Fss
{
    public class FssValidator : IFssValidator
    {
        private readonly ICertificateHelper certificateHelper;

        public FssValidator(ICertificateHelper certificateHelper)
        {
            this.certificateHelper = certificateHelper;
        }

        /// <summary>
        /// Reports a mismatch only when a certificate is given, it holds a non-empty number, and
        /// that number differs from the given one by ordinal string comparison. A null or empty
        /// regnumber against a certificate number of 123 therefore counts as a mismatch.
        /// </summary>
        public bool FssRegnumDoesNotMatchCertificate(string regnumber, Certificate certificate)
        {
            if (certificate == null)
                return false;
            string regnumberFromCertificate = certificateHelper.FindFssRegNumber(certificate);
            if (string.IsNullOrEmpty(regnumberFromCertificate))
                return false;
            return regnumber != regnumberFromCertificate;
        }

        /// <summary>
        /// Compares only the INN. The organization's KPP is ignored.
        /// </summary>
        public bool FssCertificateMatchInn(Certificate certificate, InnKpp organizationInnKpp)
        {
            if (certificate == null || organizationInnKpp == null)
                return false;
            string inn = certificateHelper.FindInn(certificate);
            return inn != null && inn == organizationInnKpp.Inn;
        }

        /// <summary>
        /// The certificate's number is appended in parentheses only when one is found. A null
        /// certificate gives the bare message.
        /// </summary>
        public string CreateFssRegnumMismatchErrorMessage(Certificate certificate)
        {
            string regnumberFromCertificate = null;
            if (certificate != null)
                regnumberFromCertificate = certificateHelper.FindFssRegNumber(certificate);
            return "Регистрационный номер отличается от значения в выбранном сертификате" + (string.IsNullOrEmpty(regnumberFromCertificate) ? "" : " (" + regnumberFromCertificate + ")");
        }

        public bool FssCertificateIsEmptyButFssRegnumIsFilled(Certificate certificate, string regnumber)
        {
            return certificate == null && !string.IsNullOrEmpty(regnumber);
        }
    }
}
