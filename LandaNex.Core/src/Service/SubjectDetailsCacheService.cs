/*
 * Keeps certificates in memory per subject, plus certificate lists for two inspection kinds; the
 * PFR kind also stores a letters-support flag. Three thread-safe maps hold the entries. Every map
 * is keyed by a "type:id" string built by the FormatSubjectKey overloads, so a setter, finder and
 * cached check reach the same entry only when they produce the same key. Setters replace any
 * earlier entry. The finders return whatever the map yields or an empty collection when nothing is
 * stored, but GetCertificate throws instead.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.Certificates;
using TelnoVik.GARLENOR.LandaNex.Tools.Caching;
using LandaNex.Common.Tools.Attributes;
using Subject = TelnoVik.GARLENOR.Channel.Subject;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    [InstanceIsThreadSafe]
    public class SubjectDetailsCacheService : ISubjectDetailsCacheService
    {
        public void SetCertificate(ISubject subject, Certificate certificate)
        {
            // The ISubject and Subject overloads write to the same map, so their entries meet only
            // when both produce the same type and id text.
            certificatesMap.AddOrUpdate(FormatSubjectKey(subject), certificate);
        }

        public Certificate FindCertificate(ISubject subject)
        {
            return FindCertificate(FormatSubjectKey(subject));
        }

        public bool IsCertificateCached(ISubject subject)
        {
            return certificatesMap.Contains(FormatSubjectKey(subject));
        }

        public void SetCertificate(Subject subject, Certificate certificate)
        {
            certificatesMap.AddOrUpdate(FormatSubjectKey(subject), certificate);
        }

        public Certificate GetCertificate(Subject subject)
        {
            // A proxy subject supplies its own certificates and is given this cache to do so. The
            // first certificate is returned, or null if there is none, and this path raises no
            // not-found exception.
            var proxySubject = subject as ProxySubject;
            if (proxySubject != null)
            {
                return proxySubject.GetCertificates(this).FirstOrDefault();
            }

            // For any other subject, a missing entry is an error rather than a null result.
            var certificate = FindCertificate(subject);
            if (certificate == null)
            {
                throw new CertificateNotFoundException(string.Format("У субъекта {0} не найден сертификат", subject));
            }

            return certificate;
        }

        public bool IsPfrInspectionCached(PFRInspection subject)
        {
            return pfrInspectionDetailsMap.Contains(FormatSubjectKey(subject));
        }

        public void SetPfrInspectionDetails(PFRInspection pfrInspection, IEnumerable<Certificate> certificates, bool supportsLetters)
        {
            pfrInspectionDetailsMap.AddOrUpdate(FormatSubjectKey(pfrInspection), new PfrInspectionDetails(certificates, supportsLetters));
        }

        public IEnumerable<Certificate> FindPfrInspectionCertificates(PFRInspection pfrInspection)
        {
            var pfrInspectionInfo = FindPfrInspectionDetails(pfrInspection);
            // No cached entry yields an empty array, so callers can enumerate without a null
            // check.
            return pfrInspectionInfo == null ? new Certificate[0] : pfrInspectionInfo.Certificates;
        }

        public PfrInspectionDetails FindPfrInspectionDetails(PFRInspection pfrInspection)
        {
            PfrInspectionDetails pfrInspectionDetails;
            pfrInspectionDetailsMap.TryGetValue(FormatSubjectKey(pfrInspection), out pfrInspectionDetails);
            return pfrInspectionDetails;
        }

        public class PfrInspectionDetails
        {
            /// <summary>
            /// ToList copies the sequence once. Later changes to the caller's collection do not
            /// reach the cache, and a lazy query is evaluated only here.
            /// </summary>
            public PfrInspectionDetails(IEnumerable<Certificate> certificates, bool supportsLetters)
            {
                Certificates = certificates.ToList();
                SupportsLetters = supportsLetters;
            }

            public IEnumerable<Certificate> Certificates { get; private set; }
            public bool SupportsLetters { get; private set; }
        }

        public bool IsSfrInspectionCached(TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.Sfr.SfrInspection subject)
        {
            return sfrInspectionDetailsMap.Contains(FormatSubjectKey(subject));
        }

        public void SetSfrInspectionDetails(TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.Sfr.SfrInspection sfrInspection, IEnumerable<Certificate> certificates)
        {
            sfrInspectionDetailsMap.AddOrUpdate(FormatSubjectKey(sfrInspection), new SfrInspectionDetails(certificates));
        }

        public IEnumerable<Certificate> FindSfrInspectionCertificates(TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.Sfr.SfrInspection sfrInspection)
        {
            var SfrInspectionInfo = FindSfrInspectionDetails(sfrInspection);
            return SfrInspectionInfo == null ? new Certificate[0] : SfrInspectionInfo.Certificates;
        }

        public SfrInspectionDetails FindSfrInspectionDetails(TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.Sfr.SfrInspection sfrInspection)
        {
            SfrInspectionDetails SfrInspectionDetails;
            sfrInspectionDetailsMap.TryGetValue(FormatSubjectKey(sfrInspection), out SfrInspectionDetails);
            return SfrInspectionDetails;
        }
        
        
        /// <summary>
        /// Works like PfrInspectionDetails but has no letters flag, and it exposes its certificates
        /// as a list.
        /// </summary>
        public class SfrInspectionDetails
        {
            public SfrInspectionDetails(IEnumerable<Certificate> certificates)
            {
                Certificates = certificates.ToList();
            }

            public IList<Certificate> Certificates { get; private set; }
        }

        private Certificate FindCertificate(Subject subject)
        {
            return FindCertificate(FormatSubjectKey(subject));
        }

        /// <summary>
        /// The result of TryGetValue is ignored and the out value is returned as is, so the map
        /// decides what a missing key gives callers.
        /// </summary>
        private Certificate FindCertificate(string subjectKey)
        {
            Certificate certificate;
            certificatesMap.TryGetValue(subjectKey, out certificate);
            return certificate;
        }

        private static string FormatSubjectKey(Subject subject)
        {
            return FormatSubjectKey(subject.Type, subject.Id);
        }

        /// <summary>
        /// For an organization, the id joins the account's user id with the organization id, so the
        /// same organization under two accounts gets two entries. For example, type T, user 7 and
        /// organization 42 give "T:7:42".
        /// </summary>
        private static string FormatSubjectKey(ISubject subject)
        {
            object subjectId;
            if (subject is IOrganization)
            {
                var organization = (IOrganization)subject;
                subjectId = string.Format("{0}:{1}", organization.GetAccount().UserId, organization.OrganizationId);
            }
            else
            {
                subjectId = subject.SubjectId;
            }

            return FormatSubjectKey(subject.SubjectType, subjectId);
        }

        private static string FormatSubjectKey(string subjectType, object subjectId)
        {
            return string.Format("{0}:{1}", subjectType, subjectId);
        }

        /// <summary>
        /// Holds certificates for single subjects and is shared by the ISubject and Subject
        /// overloads.
        /// </summary>
        private readonly ThreadSafeKeyValueMap<string, Certificate> certificatesMap = new ThreadSafeKeyValueMap<string, Certificate>();

        /// <summary>
        /// Inspection details live in their own maps, so caching one kind never marks a certificate
        /// or the other kind as cached.
        /// </summary>
        private readonly ThreadSafeKeyValueMap<string, PfrInspectionDetails> pfrInspectionDetailsMap = new ThreadSafeKeyValueMap<string, PfrInspectionDetails>();
        private readonly ThreadSafeKeyValueMap<string, SfrInspectionDetails> sfrInspectionDetailsMap = new ThreadSafeKeyValueMap<string,SfrInspectionDetails>();
    }
}
