using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Tools
{
    using TelnoVik.GARLENOR.LandaNex.Core.Data;

    /// <summary>
    /// Уточняет место использования - шифрование и расшифровка сведений
    /// </summary>
    public interface ISubjectsCertificateProvider
    {
        /// <summary>
        /// Never returns null.
        /// </summary>
        [NotNull]
        ICertificate GetFor([NotNull] IDC dc);
    }
}
