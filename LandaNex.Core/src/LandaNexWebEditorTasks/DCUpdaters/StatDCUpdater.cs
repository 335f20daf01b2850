/*
 * Replaces the main document content of a stat report circulation that has not been sent yet, and
 * returns the report to a new, unread state. Update looks the circulation up again by id, so a
 * deleted or already sent report is rejected with a client exception. It then writes the content,
 * tries to reassign the organization, drops provider protocols, resets status and read state, and
 * publishes an update event. All work goes through the injected manager, document getter and
 * notification bus, which the constructor requires to be non-null.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DCUpdaters
{
    public class StatDCUpdater : IStatDCUpdater
    {
        public StatDCUpdater(
            [NotNull] IStatReportDCManager manager,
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

        /// <summary>
        /// Same flow as the Fns534 updater but without inspection assignment or warrant removal.
        /// </summary>
        public bool Update(IStatReportDC dc, IDataWithSize documentContent)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (documentContent == null)
                throw new ArgumentNullException(nameof(documentContent));

            // Only the id of the passed object is used; every later step acts on the copy found in
            // the session.
            var dcInSession = manager.Find(dc.Id);
            if (dcInSession == null)
                throw new LandaNexWebEditorTaskClientException($"DC with id '{dc.Id}' no longer exists");
            // Relies on status ordering: Sent and every later status count as sent.
            if (dcInSession.Status >= StatReportDCStatus.Sent)
                throw new LandaNexWebEditorTaskClientException($"DC with id '{dc.Id}' has already been sent");

            // The proxy pairs the main document's own id with the new content, and this is written
            // before the organization and protocol steps run.
            manager.UpdateDocumentContent(dcInSession.MainDocument, new DocumentProxy(dcInSession.MainDocument.Id, documentContent), getter);

            TryAssignOrganization(dcInSession);

            // Provider protocols belonging to the old content are removed so they cannot accompany
            // the changed report.
            manager.RemoveDocuments<IProviderProtocol>(dcInSession);

            // Status, read state and notification come last so listeners of the event see the
            // report fully updated.
            manager.ChangeStatus(dcInSession, StatReportDCStatus.New);
            manager.ChangeReadState(false, dcInSession);
            notificationBus.Notify(new DCUpdatedEvent(dcInSession));

            // True is returned on every path that returns; failures surface only as exceptions.
            return true;
        }

        /// <summary>
        /// Any exception is swallowed so a missing suitable account does not fail the content
        /// update.
        /// </summary>
        private void TryAssignOrganization(IStatReportDC dc)
        {
            try
            {
                manager.AssignOrganization(dc, manager.GetSuitableAccount(dc));
            }
            catch
            {
            }
        }

        private readonly IStatReportDCManager manager;
        private readonly IFormatsDocumentGetter getter;
        private readonly INotificationBus notificationBus;
    }
}
