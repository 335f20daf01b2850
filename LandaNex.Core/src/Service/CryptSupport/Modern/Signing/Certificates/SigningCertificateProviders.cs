/*
 * Signing certificate providers, one per docflow type. Each returns the signing certificate both
 * as the cryptography library's Certificate and as the domain ICertificate. The Fns, Ion and Stat
 * providers share one pattern: they fetch the certificate from the cached provider for the
 * docflow's account, wrap it in Data.Certificate, and derive the library form from that wrapper.
 * Fns534Submission asks a permission-based provider instead. Pfr reads the chief certificate of
 * the docflow's PFR organization, and Sfr returns the organization's stored SFR certificate.
 */
using System;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Certificates
{
    public class Fns534SigningCertificateProvider : ISigningCertificateProvider
    {
        public Fns534SigningCertificateProvider([NotNull] ISignCertificateCachedProvider signCertificateCachedProvider)
        {
            this.signCertificateCachedProvider = signCertificateCachedProvider ?? throw new ArgumentNullException("signCertificateCachedProvider");
        }

        /// <summary>
        /// Goes through GetCertificate, so both forms come from the same fetched certificate.
        /// </summary>
        public Certificate GetCryptographyCertificate(IDC dc)
        {
            return GetCertificate(dc).GetX509Certificate();
        }

        public ICertificate GetCertificate(IDC dc)
        {
            // The cached provider receives both the account taken from the docflow and the docflow
            // itself.
            var account = dc.GetAccount();
            return new Data.Certificate(signCertificateCachedProvider.GetCertificate(account, dc));
        }

        private readonly ISignCertificateCachedProvider signCertificateCachedProvider;
    }

    public class Fns534SubmissionSigningCertificateProvider : ISigningCertificateProvider
    {
        public Fns534SubmissionSigningCertificateProvider([NotNull] Tasks.ExternApi.SignCertificateProviders.IPermissionSignCertificateProvider signCertificateCachedProvider)
        {
            // The exception names the constructor parameter, not the field it is stored in.
            permissionSignCertificateProvider = signCertificateCachedProvider ?? throw new ArgumentNullException("signCertificateCachedProvider");
        }

        /// <summary>
        /// Marked obsolete, but GetCertificate below still depends on it for the actual lookup.
        /// </summary>
        [Obsolete("Use GetCertificate")]
        public Certificate GetCryptographyCertificate(IDC dc)
        {
            if (dc == null) throw new ArgumentNullException("dc");
            return permissionSignCertificateProvider.GetCertificate(dc.GetAccount(), dc);
        }

        public ICertificate GetCertificate(IDC dc)
        {
            if (dc == null) throw new ArgumentNullException("dc");

            // The direction is the reverse of the Fns provider: the library form is fetched first
            // and the domain form wraps it.
            return new Data.Certificate(GetCryptographyCertificate(dc));
        }

        private readonly Tasks.ExternApi.SignCertificateProviders.IPermissionSignCertificateProvider permissionSignCertificateProvider;
    }


    public class FnsIonSigningCertificateProvider : ISigningCertificateProvider
    {
        public FnsIonSigningCertificateProvider([NotNull] ISignCertificateCachedProvider signCertificateCachedProvider)
        {
            this.signCertificateCachedProvider = signCertificateCachedProvider ?? throw new ArgumentNullException("signCertificateCachedProvider");
        }

        /// <summary>
        /// Same flow as the Fns provider: it derives the library form from the wrapped domain
        /// certificate.
        /// </summary>
        public Certificate GetCryptographyCertificate(IDC dc)
        {
            return GetCertificate(dc).GetX509Certificate();
        }

        public ICertificate GetCertificate(IDC dc)
        {
            // Same lookup as the Fns provider; it differs only in the docflow type it is
            // registered for.
            var account = dc.GetAccount();
            return new Data.Certificate(signCertificateCachedProvider.GetCertificate(account, dc));
        }

        private readonly ISignCertificateCachedProvider signCertificateCachedProvider;
    }


    /// <summary>
    /// Has no constructor dependencies; everything it needs is read from the docflow.
    /// </summary>
    public class SfrSigningCertificateProvider : ISigningCertificateProvider
    {
        public Certificate GetCryptographyCertificate(IDC dc)
        {
            return GetCertificate(dc).GetX509Certificate();
        }

        public ICertificate GetCertificate(IDC dc)
        {
            if (dc == null) throw new ArgumentNullException("dc");
            var sfrReportDC = dc as ISfrReportDC;
            // The as-cast and the is-check test the same interface, so sfrReportDC is non-null
            // past this line.
            if (!(dc is ISfrReportDC)) throw new ArgumentException(string.Format("ДО '{0}' с идентификатором '{1}' не является СФР", dc.DCType, dc.Id));
            // With the null-conditional, a missing organization and a missing certificate both end
            // in the same exception below.
            var sfrCertificate = sfrReportDC.Organization?.SfrCertificate;
            if (sfrCertificate == null)
                throw new ArgumentException("Необходимо указать сертификат СФР");
            // The stored certificate is returned as is, without being wrapped in a new
            // Data.Certificate.
            return sfrCertificate;
        }
    }


    public class StatReportDCSigningCertificateProvider : ISigningCertificateProvider
    {
        public StatReportDCSigningCertificateProvider([NotNull] ISignCertificateCachedProvider signCertificateCachedProvider)
        {
            this.signCertificateCachedProvider = signCertificateCachedProvider ?? throw new ArgumentNullException("signCertificateCachedProvider");
        }

        public Certificate GetCryptographyCertificate(IDC dc)
        {
            // The library form is derived from the wrapped certificate, as in the Fns and Ion
            // providers.
            return GetCertificate(dc).GetX509Certificate();
        }

        public ICertificate GetCertificate(IDC dc)
        {
            var account = dc.GetAccount();
            return new Data.Certificate(signCertificateCachedProvider.GetCertificate(account, dc));
        }

        private readonly ISignCertificateCachedProvider signCertificateCachedProvider;
    }


    public class PfrSigningCertificateProvider : ISigningCertificateProvider
    {
        public Certificate GetCryptographyCertificate(IDC dc)
        {
            if (dc == null) throw new ArgumentNullException("dc");
            var pfrReportDC = dc as IPFRReportDC;
            // Same pattern as the Sfr provider: after this check the as-cast result is non-null.
            if (!(dc is IPFRReportDC)) throw new ArgumentException(string.Format("ДО '{0}' с идентификатором '{1}' не является ПФР", dc.DCType, dc.Id));
            // Here the library certificate is the source, and GetCertificate wraps it.
            return pfrReportDC.PfrOrganization.ChiefX509Certificate;
        }

        public ICertificate GetCertificate(IDC dc)
        {
            return new Data.Certificate(GetCryptographyCertificate(dc));
        }
    }
}
