/*
 * Declares a standalone certificate lookup with two GetCertificate overloads, keyed by account
 * plus container or account plus organization; it does not extend the generic provider.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders
{
    /// <summary>
    /// Certificate by container or by organization.
    /// </summary>
    public interface IPermissionSignCertificateProvider
    {
        /// <summary>
        /// Takes any IDC, not one container type.
        /// </summary>
        [NotNull]
        Certificate GetCertificate([NotNull] IAccount account, [NotNull] IDC dc);

        /// <summary>
        /// Chosen by the organization argument's static type.
        /// </summary>
        [NotNull]
        Certificate GetCertificate([NotNull] IAccount account, [NotNull] IOrganization organization);
    }
}
