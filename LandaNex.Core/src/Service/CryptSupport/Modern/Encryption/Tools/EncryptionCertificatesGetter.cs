/*
 * Builds the full list of certificates that a docflow's content is encrypted to. The list is made
 * of admin and group user certificates, then the subject's certificate if it is not already
 * present, and finally the inspections' certificates. The user certificates arrive keyed by
 * thumbprint, and that key is what stops the subject certificate from appearing twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Tools
{
    public class EncryptionCertificatesGetter : IEncryptionCertificatesGetter
    {
        public EncryptionCertificatesGetter([NotNull] IInspectionsCertificatesGetter inspectionsCertificatesGetter,
                                            [NotNull] ISubjectsCertificateProvider subjectsCertificateProvider,
                                            [NotNull] IUsersCertificatesGetter usersCertificatesGetter)
        {
            this.inspectionsCertificatesGetter = inspectionsCertificatesGetter ?? throw new ArgumentNullException("inspectionsCertificatesGetter");
            this.subjectsCertificateProvider = subjectsCertificateProvider ?? throw new ArgumentNullException("subjectsCertificateProvider");
            this.usersCertificatesGetter = usersCertificatesGetter ?? throw new ArgumentNullException("usersCertificatesGetter");
        }

        public ICertificate[] GetFor(IDC dc)
        {
            if (dc == null) throw new ArgumentNullException("dc");
            // Inspections are fetched first, yet they end up after the user certificates in the
            // returned array.
            var inspectionsCertificates = inspectionsCertificatesGetter.GetFor(dc);
            // No duplicates are removed between the user and inspection lists, so a certificate
            // present in both appears twice.
            return GetUsersCertificates(dc).Concat(inspectionsCertificates)
                .ToArray();
        }

        private List<ICertificate> GetUsersCertificates(IDC dc)
        {
            var usersCertificates = usersCertificatesGetter.GetAdminAndGroupCertificatesFor(dc);
            var certificates = usersCertificates.Values.ToList();
            var subjectCertificate = subjectsCertificateProvider.GetFor(dc);
            // Example: if the subject's thumbprint is already a key among the admin or group
            // certificates, the list keeps only that one entry; otherwise the subject certificate
            // goes last.
            if (!usersCertificates.ContainsKey(subjectCertificate.Thumbprint))
                certificates.Add(subjectCertificate);
            return certificates;
        }

        private readonly IInspectionsCertificatesGetter inspectionsCertificatesGetter;
        private readonly ISubjectsCertificateProvider subjectsCertificateProvider;
        private readonly IUsersCertificatesGetter usersCertificatesGetter;
    }
}
