using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Tools
{
    using TelnoVik.GARLENOR.LandaNex.Core.Data;

    /// <summary>
    /// Returns certificate dictionaries for a document circulation.
    /// </summary>
    public interface IUsersCertificatesGetter
    {
        /// <summary>
        /// Уточняет место использования - шифрование и расшифровка сведений
        /// </summary>
        [NotNull]
        IDictionary<string, ICertificate> GetAdminAndGroupCertificatesFor([NotNull] IDC dc);

        /// <summary>
        /// Уточняет место использования - шифрование и расшифровка сведений
        /// </summary>

        [NotNull]
        IDictionary<string, ICertificate> GetGroupCertificatesFor([NotNull] IDC dc);
    }
}
