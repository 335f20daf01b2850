/*
 * Printing task parameters: DocumentId is required, while TaskId and PrintTaskCreationDateTime may
 * be absent.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public class TechnologicalDocumentsPrintingBackgroundTaskParameters
    {
        public Guid? TaskId { get; set; }
        public Guid DocumentId { get; set; }
        public DateTime? PrintTaskCreationDateTime { get; set; }
    }
}
