/*
 * Declares signing-certificate lookup for Fns534 report containers: the lookup by account and
 * container comes from the generic provider, and a lookup by account and organization is added.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders
{
    /// <summary>
    /// Also resolves a certificate by organization.
    /// </summary>
    public interface IFns534ReportDCSignCertificateProvider : ISignCertificateProvider<IFns534ReportDC>
    {
        /// <summary>
        /// Annotated NotNull like the inherited overload, so callers may use the result without a
        /// null check.
        /// </summary>
        [NotNull]
        Certificate GetCertificate([NotNull] IAccount account, [NotNull] IOrganization organization);
    }
}
