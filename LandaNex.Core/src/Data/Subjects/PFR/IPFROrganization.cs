/*
 * Extends an organization with PFR registration data: the chief's certificate in two forms,
 * registration numbers, agreement details, and a flag saying whether registration is needed, with
 * the reason.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR
{
    /// <summary>
    /// IEquatable is declared over the concrete PFROrganization type, not over this interface.
    /// </summary>
    public interface IPFROrganization : IOrganization, IEquatable<PFROrganization>
    {
        [CanBeNull]
        Cryptography.Certificate ChiefX509Certificate { get; }

        [CanBeNull]
        ICertificate ChiefCertificate { get; set; }

        [NotNull]
        string[] RegNumbers { get; }

        /// <summary>
        /// Redeclares UpfrCode with a setter, which hides the read-only member inherited from
        /// IOrganization.
        /// </summary>
        [CanBeNull]
        string UpfrCode { get; set; }

        string AgreementNumber { get; }

        System.DateTime AgreementDateTime { get; }

        bool NeedsRegistration { get; }

        string WhyNeedsRegistration { get; }

        void Update(TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration.Organization pfrOrganization);

        /// <summary>
        /// The NotNull counterpart of the nullable ChiefX509Certificate property.
        /// </summary>
        [NotNull]
        Cryptography.Certificate GetChiefX509Certificate();
    }
}
