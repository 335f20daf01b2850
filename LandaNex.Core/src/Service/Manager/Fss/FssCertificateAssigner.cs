/*
 * For each FNS organization of the given accounts that has no FSS certificate, finds a currently
 * valid certificate that carries an FSS registration number and whose INN/KPP matches the
 * organization, then stores it on the organization. Candidates come from two sources: certificates
 * from the store and the chief certificates of the accounts' PFR organizations. Each source is
 * reduced once, before the loop, to a dictionary keyed by INN/KPP that holds the certificate with
 * the latest ValidFrom. A store match wins over a PFR match. The result maps each updated INN/KPP
 * to the chosen certificate, tagged with a label naming its source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Helpers;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Fss
{
    /// <summary>
    /// Changes organizations as it finds certificates, so a failure partway leaves the earlier
    /// organizations already updated.
    /// </summary>
    public class FssCertificateAssigner
    {
        /// <summary>
        /// Any null dependency throws ArgumentNullException. The CertificateHelper is created here
        /// rather than passed in.
        /// </summary>
        public FssCertificateAssigner([NotNull] INHibernateService hibernateService, [NotNull] IFssSubjectManager fssSubjectManager, [NotNull] IOrganizationsManager organizationsManager)
        {
            this.hibernateService = hibernateService ?? throw new ArgumentNullException(nameof(hibernateService));
            this.fssSubjectManager = fssSubjectManager ?? throw new ArgumentNullException(nameof(fssSubjectManager));
            this.organizationsManager = organizationsManager ?? throw new ArgumentNullException(nameof(organizationsManager));
            certificateHelper = new CertificateHelper();
        }

        /// <summary>
        /// Organizations that already have an FSS certificate are skipped and do not appear in the
        /// result. Two organizations with the same INN/KPP both get the same certificate, and the
        /// result keeps one entry for that key.
        /// </summary>
        public Dictionary<InnKpp, CertificateTag> AssignCertificates(IAccount[] accounts, ICertificatesStore store)
        {
            var assignCertificateResult = new Dictionary<InnKpp, CertificateTag>();
            var validFssCertificatesFromStore = GetValidFssCertificatesFromStore(store);
            var validFssCertificatesFromPfr = GetValidFssCertificatesFromPfr(accounts);
            foreach (var account in accounts)
            {
                foreach (var organization in account.FnsOrganizations.GetAll())
                {
                    if (IsFssCertificateAbsent(organization))
                    {
                        var orgInnKpp = organization.GetInnKpp();
                        // The argument order sets the priority: the store dictionary is searched
                        // first, and the PFR dictionary only when the store has no entry for the
                        // key.
                        var certificate = FindValidCertificate(orgInnKpp,
                                                               new LandaNexTuple<string, Dictionary<InnKpp, Certificate>>("ХР", validFssCertificatesFromStore),
                                                               new LandaNexTuple<string, Dictionary<InnKpp, Certificate>>("ПФР", validFssCertificatesFromPfr));
                        if (certificate != null)
                        {
                            assignCertificateResult[orgInnKpp] = certificate;
                            // The update is applied to the instance that organizationsManager
                            // returns for the same Id, and AddOrUpdate stores that instance back
                            // into the account.
                            var sourceOrganization = organizationsManager.GetOrganization(organization.Id);
                            // The registration number was non-null when this certificate passed
                            // IsValidFssCertificate while the dictionaries were built.
                            var fssRegnumber = certificateHelper.FindFssRegNumber(certificate.Certificate);
                            fssSubjectManager.UpdateOrganizationFssInformation(sourceOrganization, fssRegnumber, certificate.Certificate);
                            account.FnsOrganizations.AddOrUpdate(hibernateService, account, sourceOrganization);
                        }
                    }
                }
            }
            return assignCertificateResult;
        }

        private Dictionary<InnKpp, Certificate> GetValidFssCertificatesFromStore(ICertificatesStore store)
        {
            Certificate[] certificates = store.FindValid();
            return GetCorrespondenceInnKppLatestCertificate(certificates);
        }

        /// <summary>
        /// Certificates come from every account's PFR organizations. Null chief certificates are
        /// dropped, and the same INN/KPP appearing under several accounts collapses to one entry.
        /// </summary>
        private Dictionary<InnKpp, Certificate> GetValidFssCertificatesFromPfr(IAccount[] accounts)
        {
            var certificates = accounts.SelectMany(account => account.PfrOrganizations.GetAll())
                                       .Select(organization => organization.ChiefX509Certificate)
                                       .Where(cerificate => cerificate != null)
                                       .ToArray();
            return GetCorrespondenceInnKppLatestCertificate(certificates);
        }

        /// <summary>
        /// Keeps, for each INN/KPP, the valid certificate with the latest ValidFrom. For example,
        /// certificates for one key valid from day 1 and from day 5 leave the day 5 one. When
        /// ValidFrom is equal, the first one seen stays. Certificates from which no INN/KPP can be
        /// parsed are skipped.
        /// </summary>
        private Dictionary<InnKpp, Certificate> GetCorrespondenceInnKppLatestCertificate(Certificate[] certificates)
        {
            var validCertificates = new Dictionary<InnKpp, Certificate>();
            foreach (var certificate in certificates)
            {
                if (IsValidFssCertificate(certificate))
                {
                    var innKpp = ParseInnKppFromCertificate(certificate);
                    if (innKpp == null)
                        continue;
                    if (!validCertificates.ContainsKey(innKpp) || validCertificates[innKpp].ValidFrom < certificate.ValidFrom)
                        validCertificates[innKpp] = certificate;
                }
            }
            return validCertificates;
        }

        /// <summary>
        /// Both bounds are inclusive and use local time. A certificate is rejected if it is
        /// expired, not yet valid, or has no FSS registration number.
        /// </summary>
        private bool IsValidFssCertificate([NotNull] Certificate certificate)
        {
            return DateTime.Now >= certificate.ValidFrom && certificate.ValidTo >= DateTime.Now && certificateHelper.FindFssRegNumber(certificate) != null;
        }

        /// <summary>
        /// Returns null when the certificate holds no INN/KPP value. For an individual the KPP is
        /// dropped, so the key carries only the INN.
        /// </summary>
        private InnKpp ParseInnKppFromCertificate(Certificate certificate)
        {
            var innKppInnFl = certificateHelper.FindInnKppInnFl(certificate);
            var innKpp = innKppInnFl == null ? null : InnKpp.ParseFrom(innKppInnFl);
            if (innKpp != null && innKpp.IsIndividual)
                return new InnKpp(innKpp.Inn, null);
            return innKpp;
        }

        /// <summary>
        /// Returns a match from the first dictionary, in argument order, that contains the key,
        /// tagged with that tuple's label. Returns null when no dictionary has the key.
        /// </summary>
        private static CertificateTag FindValidCertificate(InnKpp orgInnKpp, params LandaNexTuple<string, Dictionary<InnKpp, Certificate>>[] certificateDictionaries)
        {
            foreach (var certificateDictionary in certificateDictionaries)
            {
                var certificates = certificateDictionary.Item2;
                if (certificates.ContainsKey(orgInnKpp))
                    return new CertificateTag(certificates[orgInnKpp], certificateDictionary.Item1);
            }
            return null;
        }

        private static bool IsFssCertificateAbsent([NotNull] IOrganization organization)
        {
            return organization.FssCertificate == null;
        }

        private readonly IFssSubjectManager fssSubjectManager;
        private readonly INHibernateService hibernateService;
        private readonly CertificateHelper certificateHelper;
        private readonly IOrganizationsManager organizationsManager;

        /// <summary>
        /// Pairs a chosen certificate with a tag naming the source dictionary it came from.
        /// </summary>
        public class CertificateTag : LandaNexTuple<Certificate, object>
        {
            public CertificateTag(Certificate certificate, object tag)
                : base(certificate, tag)
            {
            }

            public Certificate Certificate => Item1;
            public object Tag => Item2;
        }
    }
}
