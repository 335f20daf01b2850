/*
 * Counts, per certificate type, the distinct certificates linked to an account. These are the
 * account's own certificate, the sign certificate and the FSS certificate of each FNS
 * organization, and the chief certificate of each PFR organization. Nulls are dropped, and
 * duplicates are merged by thumbprint, ignoring case. The type of each remaining certificate is
 * then detected. The counts become one variable for every value of the certificate type enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LandaNex.Common.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Detectors;

using Reporting.Api.Models.Info.Event;
namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics.User
{
    public class CertificateTypeCountVariablesProvider : ICertificateTypeCountVariablesProvider
    {
        public CertificateTypeCountVariablesProvider(
            [NotNull] IPermissionSignCertificateProvider permissionSignCertificateProvider,
            [NotNull] ICertificateTypeDetector certificateTypeDetector
        )
        {
            this.permissionSignCertificateProvider = permissionSignCertificateProvider ?? throw new ArgumentNullException(nameof(permissionSignCertificateProvider));
            this.certificateTypeDetector = certificateTypeDetector ?? throw new ArgumentNullException(nameof(certificateTypeDetector));
        }

        public IDictionary<string, VariableValue> GetFor(Core.Data.IAccount account)
        {
            if (account == null) throw new ArgumentNullException(nameof(account));
            // Each FNS organization adds two entries, and either may be null. The sign certificate
            // is resolved through the permission provider for this account and organization pair.
            var orgsCertificates =
                account
                    .FnsOrganizations
                    .SelectMany(x => new[]
                        {
                            permissionSignCertificateProvider.GetCertificate(account, x),
                            x.FssCertificate?.GetX509Certificate(),
                        }
                    );
            var pfrOrgsCertificates =
                account
                    .PfrOrganizations
                    .Select(x => x.ChiefX509Certificate);
            // Duplicates are removed before types are detected, so one certificate used by both
            // the account and an organization counts once. Thumbprints that differ only in letter
            // case also count once.
            var usageToCountMap =
                new[] {account.Certificate}
                    .Concat(orgsCertificates)
                    .Concat(pfrOrgsCertificates)
                    .Where(x => x != null)
                    .Select(x => new Certificate(x))
                    .Distinct(new CertificateEqualityComparer())
                    .Select(x => certificateTypeDetector.Detect(x))
                    .GroupBy(x => x)
                    .ToDictionary(x => x.Key, x => x.Count());
            // Every enum value gets a key, even with no matching certificates: a value named Foo
            // produces the key FooCertificatesCount. Types absent from the map take whatever
            // GetOrDefault returns for a missing key.
            return Enum
                .GetValues(typeof(CertificateType))
                .Cast<CertificateType>()
                .ToDictionary(x => $"{x}CertificatesCount", x => (VariableValue) usageToCountMap.GetOrDefault(x));
        }

        /// <summary>
        /// Compares certificates only by thumbprint, case-insensitively in the invariant culture.
        /// The hash uses the same comparer so that equal thumbprints hash alike, which Distinct
        /// relies on.
        /// </summary>
        private class CertificateEqualityComparer : IEqualityComparer<Certificate>
        {
            public bool Equals(Certificate x, Certificate y)
            {
                return string.Equals(x.Thumbprint, y.Thumbprint, StringComparison.InvariantCultureIgnoreCase);
            }

            public int GetHashCode(Certificate obj)
            {
                return StringComparer.InvariantCultureIgnoreCase.GetHashCode(obj.Thumbprint);
            }
        }

        private readonly IPermissionSignCertificateProvider permissionSignCertificateProvider;
        private readonly ICertificateTypeDetector certificateTypeDetector;
    }
}
