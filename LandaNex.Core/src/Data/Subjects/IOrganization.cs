/*
 * Models a reporting organization: identity from ISubject and IInnKppProvider, registration
 * numbers, a certificate for each recipient, a settable account link, and a lookup of a suitable
 * PFR organization.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects
{
    public interface IOrganization : ISubject, IInnKppProvider
    {
        string Title { get; }

        [CanBeNull]
        IAccount Account { get; set; }

        [CanBeNull]
        string FssRegNumber { get; set; }

        /// <summary>
        /// SfrRegNumber and UpfrCode are read-only here, unlike FssRegNumber; IPFROrganization
        /// redeclares UpfrCode with a setter.
        /// </summary>
        [CanBeNull]
        string SfrRegNumber { get; }

        [CanBeNull]
        string UpfrCode { get; }

        [CanBeNull]
        ICertificate FssCertificate { get; set; }

        [CanBeNull]
        ICertificate SignCertificate { get; set; }

        [CanBeNull]
        ICertificate SfrCertificate { get; set; }

        System.Guid OrganizationId { get; set; }

        /// <summary>
        /// Obsolete, so each use warns at compile time.
        /// </summary>
        [Obsolete("Временное поле для интеграторов")]
        string InnKppInnFl { get; set; }

        /// <summary>
        /// The NotNull counterpart of the nullable Account property, for code that needs an account
        /// to be present.
        /// </summary>
        [NotNull]
        IAccount GetAccount();

        string GetFullTitle();

        System.Guid GetOrganizationId();

        void Update(System.Guid orgId, string innKppInnFl, string newInn, string newKpp, string newTitle, string newOkpo, string newStatInspection);

        /// <summary>
        /// Returns null when no suitable PFR organization is found.
        /// </summary>
        [CanBeNull]
        IPFROrganization FindSuitablePfrOrganization();

        [CanBeNull]
        string Okpo { get; set; }

        [CanBeNull]
        string StatInspection { get; set; }
    }
}
