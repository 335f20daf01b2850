/*
 * Base for subjects identified by a type name and an id string, with certificate lookup.
 * GetCertificates first asks the overridable FindCertificatesInternal, then the optional
 * alternative delegate when that gave nothing, and finally calls ThrowCertificateNotFound if the
 * result is still empty. Equality ignores the generated Guid and compares SubjectId and
 * SubjectType with any ISubject.
 */
using System;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.Certificates;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects
{
    [Serializable]
    public abstract class Subject : ISubject
    {
        protected Subject(string subjectId)
        {
            SubjectId = subjectId;
            // Each construction gets a new Guid, so two objects that are equal by Equals still
            // have different Ids.
            id = Guid.NewGuid();
        }

        [NotNull]
        public Cryptography.Certificate[] GetCertificates(ISubjectDetailsCacheService subjectDetailsCacheService)
        {
            if(subjectDetailsCacheService == null)
                throw new ArgumentNullException("subjectDetailsCacheService");
            var foundCertificate = FindCertificatesInternal(subjectDetailsCacheService);
            // A null or empty result, such as the default override returning null, triggers the
            // fallback.
            if(foundCertificate.IsNullOrEmpty() && findAlternativeCertificate != null)
            {
                var cert = findAlternativeCertificate();

                foundCertificate = cert != null ? new[] {cert} : new Cryptography.Certificate[0];
            }
            if(foundCertificate.IsNullOrEmpty())
            {
                // GetCertificates relies on this call throwing, so when it does, the return below
                // is reached only with at least one certificate.
                ThrowCertificateNotFound();
            }
            return foundCertificate;
        }

        public abstract string SubjectType { get; }

        public string SubjectId { get; private set; }

        public Guid Id
        {
            get { return id; }
        }

        public void SetAlternativeCertificate(Func<Cryptography.Certificate> findAlternativeCertificate)
        {
            this.findAlternativeCertificate = findAlternativeCertificate;
        }

        public override string ToString()
        {
            return SubjectType + " " + SubjectId;
        }

        public override bool Equals(object obj)
        {
            ISubject subject = obj as ISubject;
            return subject != null && SubjectId == subject.SubjectId && SubjectType == subject.SubjectType;
        }

        public override int GetHashCode()
        {
            // Concatenating the two values keeps hashes consistent with Equals.
            return (SubjectId + SubjectType).GetHashCode();
        }

        protected virtual void ThrowCertificateNotFound()
        {
            throw new CertificateNotFoundException("У субъекта " + ToString() + " не найден сертификат");
        }

        [CanBeNull]
        protected virtual Cryptography.Certificate[] FindCertificatesInternal(ISubjectDetailsCacheService subjectDetailsCacheService)
        {
            var cert = subjectDetailsCacheService.FindCertificate(this);
            return cert != null ? new[] {cert} : null;
        }

        internal const string _SubjectId = "SubjectId";
        internal const string _Id = "Id";
        private readonly Guid id;

        [NonSerialized]
        [CanBeNull]
        private Func<Cryptography.Certificate> findAlternativeCertificate;
    }
}
