using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.CertificateUpdaters
{
    /// <summary>
    /// Decides whether a certificate has been reissued and hands back the version to use.
    /// </summary>
    public interface ICertificateUpdateHelper
    {
        /// <summary>
        /// Has to be called before CanBeUpdated or GetActualCertificate.
        /// </summary>
        void Init();

        /// <summary>
        /// Вернёт true, если переданный сертификат был перевыпущен и новая версия имеет приоритет над переданной
        /// и пока она имеет приоритет (не истекла, не приостановлена и т.д.)
        /// </summary>
        bool CanBeUpdated([CanBeNull] Certificate certificate);

        /// <summary>
        /// Если у переданного сертификат есть версия, имеющая больший приоритет, вернёт её. В противном случае вернёт сам сертификат.
        /// </summary>
        [NotNull]
        Certificate GetActualCertificate([NotNull] Certificate certificate);
    }
}
