/*
 * Records one certificate swap as a tuple of the old certificate, the new certificate and the
 * usage type, and exposes the three tuple items through named properties.
 */
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.CertificateUpdaters
{
    public class UpdatedCertificateInfo : LandaNexTuple<Certificate, Certificate, CertificateUsageType>, IUpdatedCertificateInfo
    {
        public UpdatedCertificateInfo(Certificate oldCertificate, Certificate newCertificate, CertificateUsageType certificateUsageType)
            : base(oldCertificate, newCertificate, certificateUsageType)
        {
        }

        /// <summary>
        /// Item1, Item2 and Item3 map in constructor order to old, new and usage type.
        /// </summary>
        public Certificate OldCertificate => Item1;
        public Certificate NewCertificate => Item2;
        public CertificateUsageType CertificateUsageType => Item3;
    }
}
