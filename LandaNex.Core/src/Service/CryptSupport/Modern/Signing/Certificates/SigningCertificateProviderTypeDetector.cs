/*
 * Maps a docflow's DCType to the concrete signing certificate provider class. The selector then
 * looks up an injected instance of exactly that class. Six docflow types are handled, and any
 * other throws ArgumentException.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Certificates
{
    public class SigningCertificateProviderTypeDetector : ISigningCertificateProviderTypeDetector
    {
        public Type DetectFor(IDC dc)
        {
            if (dc == null) throw new ArgumentNullException("dc");
            // Each case must name a class that is also registered with the selector; otherwise the
            // selector throws even though detection succeeded.
            switch (dc.DCType)
            {
            case DCType.Fns:
                return typeof(Fns534SigningCertificateProvider);
            case DCType.Ion:
                return typeof(FnsIonSigningCertificateProvider);
            case DCType.Pfr:
                return typeof(PfrSigningCertificateProvider);
            case DCType.Fns534Submission:
                return typeof(Fns534SubmissionSigningCertificateProvider);
            case DCType.Stat:
                return typeof(StatReportDCSigningCertificateProvider);
            case DCType.Sfr:
                return typeof(SfrSigningCertificateProvider);
            default:
                throw new ArgumentException(string.Format("Не смогли найти подходящий сервис, предоставляющий сертификат для подписи ДО '{0}' с идентификатором '{1}'", dc.DCType, dc.Id));
            }
        }
    }
}
