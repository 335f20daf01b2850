/*
 * Gives each subject a Guid Id, a string SubjectId and a SubjectType, and fetches its certificates
 * through a details cache service that the caller supplies.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Service;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects
{
    public interface ISubject
    {
        System.Guid Id { get; }

        string SubjectId { get; }

        string SubjectType { get; }

        Cryptography.Certificate[] GetCertificates([NotNull] ISubjectDetailsCacheService subjectDetailsCacheService);
    }

    /// <summary>
    /// The stored strings differ from the constant names: for example PfrInspection is "PFR" and
    /// StatInspection is "Togs". Compare against the constants, not the names.
    /// </summary>
    public static class SubjectTypes
    {
        public const string Inspection = "Inspection";
        public const string PfrInspection = "PFR";
        public const string SfrInspection = "SfrInspection";
        public const string StatInspection = "Togs";
        public const string Organization = "Organization";
        public const string PfrOrganization = "PFROrganization";
        public const string SfrOrganization = "SfrOrganization";
        public const string Provider = "Provider";
    }
}
