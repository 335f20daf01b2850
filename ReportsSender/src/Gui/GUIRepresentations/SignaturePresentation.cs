using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
    /// <summary>
    /// A signature as the user reads it. Example of SignatureCertificateDescription: "электронной
    /// подписью (представитель контролирующего органа: Иванов Иван Иванович, сертификат № 01AB,
    /// действителен с 01.01.2020 по 01.01.2021)".
    /// </summary>
    public class SignaturePresentation
    {
        public SignaturePresentation([NotNull] ISignature signature)
        {
            this.signature = signature;
        }

        [NotNull]
        public string SignatureCertificateDescription
        {
            get
            {
                var certificate = signature.Certificate;
                var signer = SignatureTypeDescriptor.FindDescription(signature.SignatureTypeObsolete);
                return string.Format("электронной подписью ({0}{1}, сертификат № {2}, действителен с {3:dd.MM.yyyy} по {4:dd.MM.yyyy})",
                                     signer == null ? "" : signer + ": ", certificate.OwnerName, certificate.SerialNumber, certificate.ValidFrom, certificate.ValidTo);
            }
        }

        private readonly ISignature signature;
    }
}
