/*
 * Applies edited content to an FNS 534 report circulation and resets it for processing. The
 * argument supplies only the Id. The work is done on the instance the manager finds for it, and
 * the call is rejected with LandaNexWebEditorTaskClientException when that circulation no longer
 * exists or its status is Sent or later. The steps then run in order: replace the main document's
 * content, try to assign an organization, assign inspections, remove provider protocols and
 * warrant documents, set status New, mark it unread, and publish DCUpdatedEvent. Failures other
 * than those from organization assignment propagate as exceptions.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DCUpdaters
{
    public class FnsDCUpdater : IFnsDCUpdater
    {
        public FnsDCUpdater(
            [NotNull] IFns534ReportManager manager,
            [NotNull] IFormatsDocumentGetter getter,
            [NotNull] INotificationBus notificationBus)
        {
            if (manager == null)
                throw new ArgumentNullException(nameof(manager));
            if (getter == null)
                throw new ArgumentNullException(nameof(getter));
            if (notificationBus == null)
                throw new ArgumentNullException(nameof(notificationBus));

            this.manager = manager;
            this.getter = getter;
            this.notificationBus = notificationBus;
        }

        public bool Update(IFns534ReportDC dc, IDataWithSize documentContent)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (documentContent == null)
                throw new ArgumentNullException(nameof(documentContent));

            var dcInSession = manager.Find(dc.Id);
            if (dcInSession == null)
                throw new LandaNexWebEditorTaskClientException($"DC with id '{dc.Id}' no longer exists");
            // Relies on status ordering: every status from Sent onward counts as sent and
            // must not be overwritten.
            if (dcInSession.Fns534Status >= Fns534ReportDCStatus.Sent)
                throw new LandaNexWebEditorTaskClientException($"DC with id '{dc.Id}' has already been sent");

            // The new content is wrapped in a DocumentProxy that keeps the existing main
            // document's Id, so the document is updated in place.
            manager.UpdateDocumentContent(dcInSession.MainDocument, new DocumentProxy(dcInSession.MainDocument.Id, documentContent), getter);

            // An organization lookup that fails does not stop the update; the remaining steps
            // still run.
            TryAssignOrganization(dcInSession);

            manager.AssignInspections(dcInSession);
            // Every attached IProviderProtocol and WarrantDocument is removed, so none created
            // before this content change stays on the circulation.
            manager.RemoveDocuments<IProviderProtocol>(dcInSession);
            manager.RemoveDocuments<WarrantDocument>(dcInSession);

            // The status goes back to New even if it was some earlier non-sent status, and the
            // circulation is then marked unread.
            manager.ChangeStatus(dcInSession, Fns534ReportDCStatus.New);
            manager.ChangeReadState(false, dcInSession);
            notificationBus.Notify(new DCUpdatedEvent(dcInSession));

            // Every path that does not throw returns true.
            return true;
        }

        private void TryAssignOrganization(IFns534ReportDC dc)
        {
            try
            {
                // Reading the report, building the INN/KPP and KND selector parameters, finding a
                // suitable account and assigning it are all inside the try, so an exception at any
                // step leaves the organization unchanged.
                var mnsReport = dc.GetReport();
                var selectorParams = new FnsAccountSelectorParams(mnsReport.GetInnKpp(), mnsReport.Knd);
                manager.AssignOrganization(dc, manager.GetSuitableAccount(selectorParams));
            }
            catch
            {
            }
        }

        private readonly IFns534ReportManager manager;
        private readonly IFormatsDocumentGetter getter;
        private readonly INotificationBus notificationBus;
    }
}
