/*
 * Holds the inputs that one printing run works on: the account, the organization id, the
 * container, the document to print, its report, and the stored print task info if there is one.
 * Everything is set once in the constructor and is read-only afterwards, and only the print task
 * info may be null.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public class TechnologicalDocumentPrintingBackgroundTaskData
    {
        public TechnologicalDocumentPrintingBackgroundTaskData([NotNull] IAccount account, Guid organizationId, [NotNull] IDC dc, [NotNull] IDocument documentToPrint, [NotNull] IDocument report, [CanBeNull] TechnologicalDocumentPrintTaskInfo printTaskInfo)
        {
            Account = account ?? throw new ArgumentNullException(nameof(account));
            OrganizationId = organizationId;
            DC = dc ?? throw new ArgumentNullException(nameof(dc));
            DocumentToPrint = documentToPrint ?? throw new ArgumentNullException(nameof(documentToPrint));
            Report = report ?? throw new ArgumentNullException(nameof(report));
            PrintTaskInfo = printTaskInfo;
        }

        [NotNull]
        public IAccount Account { get; }

        public Guid OrganizationId { get; }

        [NotNull]
        public IDC DC { get; }

        [NotNull]
        public IDocument DocumentToPrint { get; }

        [NotNull]
        public IDocument Report { get; }

        /// <summary>
        /// Null means no print task is recorded for this background task, so the facade creates a
        /// new one instead of fetching an existing one.
        /// </summary>
        [CanBeNull]
        public TechnologicalDocumentPrintTaskInfo PrintTaskInfo { get; }
    }
}
