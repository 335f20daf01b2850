/*
 * Submits metrics for organization accounting: clicks on the warrant edit links for organization
 * and person certificates, adding or changing an organization by document or from the users and
 * organizations window, the add window's display and its Add and Close buttons, and the final
 * added or changed event. Every call carries an event id; the by-document calls also take a batch
 * id.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Organizations
{
    public interface IOrganizationMetricsSender
    {
        //Учет организаций.
        void SubmitClickLinkEditWarrantForOrgCertificate(Guid eventId, Guid organizationId, [CanBeNull] IAccount account);
        void SubmitClickLinkEditWarrantForPersonCertificate(Guid eventId, Guid organizationId, [CanBeNull] IAccount account);
        void SubmitClickAddOrgByDocumentEvent(Guid batchId, Guid eventId);
        void SubmitClickAddNewOrgEvent(Guid eventId);
        /// <summary>
        /// Organization-specific events require a non-null IOrganization.
        /// </summary>
        void SubmitClickChangeOrgByDocumentEvent([NotNull] IOrganization organization, Guid batchId, Guid eventId);
        void SubmitClickChangeOrgByUsersAndOrganizationWindowEvent([NotNull] IOrganization organization, Guid eventId);
        void SubmitDoubleClickOnOrgByUsersAndOrganizationWindowEvent([NotNull] IOrganization organization, Guid eventId);
        void SubmitShownAddOrgWindow(Guid eventId);
        void SubmitClickButtonAddEvent(Guid eventId);
        void SubmitClickButtonCloseEvent(Guid eventId);
        void SubmitOrganizationAddedEvent([NotNull] IOrganization organization, Guid eventId);
        void SubmitOrganizationChangedEvent([NotNull] IOrganization organization, Guid eventId);
    }
}
