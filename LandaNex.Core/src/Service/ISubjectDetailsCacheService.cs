/*
 * Caches certificates per subject and, for PFR and SFR inspections, their certificate sets and
 * details; it is marked InstanceIsThreadSafe. Each kind has a check for whether it is cached, a
 * setter and lookups, and the lookups annotated CanBeNull may return null.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.Sfr;
using LandaNex.Common.Tools.Attributes;
using Subject = TelnoVik.GARLENOR.Channel.Subject;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    [InstanceIsThreadSafe]
    public interface ISubjectDetailsCacheService
    {
        void SetCertificate(ISubject subject, Certificate certificate);

        [CanBeNull]
        Certificate FindCertificate(ISubject subject);

        bool IsCertificateCached(ISubject subject);

        /// <summary>
        /// This overload takes the Channel Subject alias rather than ISubject, and its getter below
        /// carries no null annotation.
        /// </summary>
        void SetCertificate(Subject subject, Certificate certificate);

        Certificate GetCertificate(Subject subject);

        bool IsPfrInspectionCached(PFRInspection subject);

        /// <summary>
        /// supportsLetters defaults to true when it is omitted.
        /// </summary>
        void SetPfrInspectionDetails(PFRInspection pfrInspection, IEnumerable<Certificate> certificates, bool supportsLetters = true);

        IEnumerable<Certificate> FindPfrInspectionCertificates(PFRInspection pfrInspection);

        /// <summary>
        /// Returns SubjectDetailsCacheService's nested PfrInspectionDetails type, or null.
        /// </summary>
        [CanBeNull]
        SubjectDetailsCacheService.PfrInspectionDetails FindPfrInspectionDetails(PFRInspection pfrInspection);

        bool IsSfrInspectionCached(SfrInspection subject);

        void SetSfrInspectionDetails(SfrInspection pfrInspection, IEnumerable<Certificate> certificates);

        IEnumerable<Certificate> FindSfrInspectionCertificates(SfrInspection sfrInspection);

        [CanBeNull]
        SubjectDetailsCacheService.SfrInspectionDetails FindSfrInspectionDetails(SfrInspection pfrInspection);
    }
}
