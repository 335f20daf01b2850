/*
 * Maps a document circulation's DCType to the concrete provider type that the selector looks up.
 * Most types map one-to-one. Pfr is split by the injected EDOK checker into the Edok and BPI
 * providers. Any DCType without a case falls through to ArgumentException, so a new DCType needs
 * both a case here and a registered provider of the returned type.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.Pfr;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Certificates
{
    public class EncryptionCertificatesProviderTypeDetector : IEncryptionCertificatesProviderTypeDetector
    {
        public EncryptionCertificatesProviderTypeDetector(
            [NotNull] IPfrEdokChecker pfrEdokChecker)
        {
            this.pfrEdokChecker = pfrEdokChecker ?? throw new ArgumentNullException(nameof(pfrEdokChecker));
        }

        public Type DetectFor(IDC dc)
        {
            // dc is not null-checked here; the selector checks it before calling.
            switch (dc.DCType)
            {
            case DCType.Fns:
                return typeof(Fns534EncryptionCertificatesProvider);
            case DCType.Ion:
                return typeof(FnsIonEncryptionCertificatesProvider);
            case DCType.Fns534Submission:
                return typeof(Fns534SubmissionEncryptionCertificatesProvider);
            case DCType.Pfr:
                // For Pfr, the checker decides between the two providers: a dc it reports as EDOK
                // uses the Edok provider, and any other Pfr dc uses the BPI provider.
                if (pfrEdokChecker.IsEdok(dc))
                    return typeof(PfrEdokEncryptionCertificatesProvider);
                if (!pfrEdokChecker.IsEdok(dc))
                    return typeof(PfrBPIEncryptionCertificatesProvider);
                break;
            case DCType.Sfr:
                return typeof(SfrEdokEncryptionCertificatesProvider);
            case DCType.Stat:
                return typeof(StatReportDCEncryptionCertificatesProvider);
            case DCType.Fss:
                return typeof(FssEncryptionCertificatesProvider);
            }
            // Reached for every DCType without a case above, for example a type that is not listed
            // in the switch.
            throw new ArgumentException($"Не смогли найти подходящий сервис, предоставляющий сертификат для шифрования ДО '{dc.DCType}' с идентификатором '{dc.Id}'", nameof(dc));
        }

        private readonly IPfrEdokChecker pfrEdokChecker;
    }
}
