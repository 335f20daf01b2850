/*
 * Attaches a PFR organization and inspection to a report document circulation. On the automatic
 * paths the account-selecting facade supplies the organization. UpdateParametersAndNotify then
 * derives the inspection from its UPFR code, assigns both through the report manager, renames the
 * document's bunches and publishes a DCUpdatedEvent. The explicit path takes an account and
 * organization id from the caller and only assigns subjects, with no renaming or notification.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Pfr
{
    public class PfrSubjectsAssigner : IPfrSubjectsAssigner
    {
        public PfrSubjectsAssigner(
            [NotNull] IPfrAccountSelectingFacade accountSelectingFacade,
            [NotNull] IPfrInspectionSearcher pfrInspectionSearcher,
            [NotNull] IPFRReportManager pfrReportManager,
            [NotNull] INotificationBus notificationBus,
            [NotNull] IPFRSubjectManager pfrSubjectManager)
        {
            this.accountSelectingFacade = accountSelectingFacade ?? throw new ArgumentNullException(nameof(accountSelectingFacade));
            this.pfrInspectionSearcher = pfrInspectionSearcher ?? throw new ArgumentNullException(nameof(pfrInspectionSearcher));
            this.pfrReportManager = pfrReportManager ?? throw new ArgumentNullException(nameof(pfrReportManager));
            this.notificationBus = notificationBus ?? throw new ArgumentNullException(nameof(notificationBus));
            this.pfrSubjectManager = pfrSubjectManager ?? throw new ArgumentNullException(nameof(pfrSubjectManager));
        }

        public void AssignSubjectsOrThrowExceptionFor(IPFRReportDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            // Any lookup failure surfaces as an exception from the facade, so
            // UpdateParametersAndNotify runs only with a found organization.
            var organization = accountSelectingFacade.GetSuitablePfrOrganizationFor(dc);

            UpdateParametersAndNotify(dc, organization);
        }

        public void AssignSubjectsOrThrowExceptionFor(IPFRReportDC dc, IAccount account, Guid organizationId, string upfrCode)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (account == null)
                throw new ArgumentNullException(nameof(account));

            // An unknown organization id for this account raises OrganizationNotFoundException
            // before any inspection is looked up. upfrCode goes straight to
            // FindOrCreatePfrInspection, without the blank check used on the automatic paths.
            var pfrOrganization = pfrSubjectManager.FindPfrOrganization(account, organizationId);
            if (pfrOrganization == null)
                throw new OrganizationNotFoundException(account, organizationId);
            var pfrInspection = pfrSubjectManager.FindOrCreatePfrInspection(upfrCode);
            pfrReportManager.AssignSubjects(dc, pfrOrganization, pfrInspection);
        }

        public void AssignSubjectsFor(IPFRReportDC dc, bool useInnKppSearch)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            // useInnKppSearch only changes which exception the facade builds when the reg number
            // lookup fails; on success both overloads continue identically.
            var organization = accountSelectingFacade.GetSuitablePfrOrganizationFor(dc, useInnKppSearch);

            UpdateParametersAndNotify(dc, organization);
        }

        private void UpdateParametersAndNotify(IPFRReportDC dc, IPFROrganization pfrOrganization)
        {
            // The inspection is null when the organization has a blank UPFR code, and that null is
            // still passed to AssignSubjects.
            var pfrInspection = pfrInspectionSearcher.FindFor(pfrOrganization);
            pfrReportManager.AssignSubjects(dc, pfrOrganization, pfrInspection);
            RenameBunches(dc, pfrOrganization);
            // The event is published after assignment and renaming, so listeners see the updated
            // document.
            notificationBus.Notify(new DCUpdatedEvent(dc));
        }

        private void RenameBunches(IPFRReportDC dc, IPFROrganization organization)
        {
            // With a blank UPFR code the bunches keep their names and Update is not called here.
            // Otherwise every bunch gets a file name built with the code, and the document is
            // updated once after the loop.
            var upfrCode = organization.UpfrCode;
            if (string.IsNullOrWhiteSpace(upfrCode))
                return;
            dc.GetBunches().ForEach(x => x.SetFileNameWith(upfrCode));
            pfrReportManager.Update(dc);
        }

        private readonly IPfrAccountSelectingFacade accountSelectingFacade;
        private readonly IPfrInspectionSearcher pfrInspectionSearcher;
        private readonly IPFRReportManager pfrReportManager;
        private readonly INotificationBus notificationBus;
        private readonly IPFRSubjectManager pfrSubjectManager;
    }
}
