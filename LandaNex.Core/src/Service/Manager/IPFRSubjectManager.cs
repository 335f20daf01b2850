/*
 * Extends ISubjectManager with a Pfr inspections directory and Pfr organizations. Inspections are
 * refreshed in bulk from ControllingUnitDTO lists, read as a string-keyed dictionary or singly by
 * upfr code, and found or created by id. Organizations are listed per account, got or found by id,
 * updated from an Organization and given a new chief certificate. An account's upfr codes come
 * back as a set. The attribute names PFRSubjectManager as the type to plug in.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.ControllingUnits.POCOs;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    [UsePluggable(typeof(PFRSubjectManager))]
    public interface IPFRSubjectManager : ISubjectManager
    {
        /// <summary>
        /// Добавляет/обновляет справочник органов ПФР и их подчиненных
        /// </summary>
        void UpdatePfrInspections([NotNull] IEnumerable<ControllingUnitDTO> upfrList);

        [NotNull]
        IDictionary<string, PFRInspection> GetPfrInspections();

        [NotNull]
        PFRInspection GetPfrInspection([NotNull] string upfrCode);

        [NotNull]
        List<IPFROrganization> GetPfrOrganizations(System.Guid accountId);

        [NotNull]
        PFROrganization GetPfrOrganization(System.Guid id);

        [CanBeNull]
        PFROrganization FindPfrOrganization([NotNull] IAccount account, System.Guid orgId);

        [NotNull]
        PFRInspection FindOrCreatePfrInspection([NotNull] string inspectionId);

        [NotNull]
        HashSet<string> GetUpfrCodes([NotNull] IAccount account);

        void UpdatePfrOrganization([NotNull] IPFROrganization pfrOrganization, [NotNull] Organization organizationInformation);

        void ChangePfrOrganizationCertificate([NotNull] IPFROrganization pfrOrganization,
                                              [NotNull] Certificate newChiefCertificate);
    }
}
