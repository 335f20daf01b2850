/*
 * Base class for helpers that need the certificates of a Subject. It resolves them through a
 * subject details cache service that the derived class passes to the protected constructor.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    public class SubjectCryptHelper
    {
        protected SubjectCryptHelper([NotNull] ISubjectDetailsCacheService subjectDetailsCacheService)
        {
            if (subjectDetailsCacheService == null)
            {
                throw new ArgumentNullException("subjectDetailsCacheService");
            }
            this.subjectDetailsCacheService = subjectDetailsCacheService;
        }

        protected IEnumerable<Certificate> GetCertificates(Subject subject)
        {
            // A plain Subject gives a one-element sequence from GetCertificate, while a
            // ProxySubject supplies its own certificates using the same cache service, so the
            // count depends on the proxy.
            var proxySubject = subject as ProxySubject;
            if (proxySubject == null)
            {
                return new[] { subjectDetailsCacheService.GetCertificate(subject) };
            }
            return proxySubject.GetCertificates(subjectDetailsCacheService);
        }

        [NotNull]
        private readonly ISubjectDetailsCacheService subjectDetailsCacheService;
    }
}
