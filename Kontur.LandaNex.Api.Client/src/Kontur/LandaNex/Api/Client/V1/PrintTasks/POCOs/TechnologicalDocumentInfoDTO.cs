using System;

namespace Kontur.LandaNex.Api.Client.V1.PrintTasks.POCOs
{
    /// <summary>
    /// A technological document to print, and the report it belongs to, on the drive.
    /// </summary>
    public class TechnologicalDocumentInfoDTO
    {
        public Uri DocumentToPrintUri { get; set; }

        public Uri ReportUri { get; set; }

        public Guid ReportBindingOrganizationId { get; set; }

        public Guid ReportSenderOrganizationId { get; set; }

        public PrintOptionsDTO Options { get; set; }
    }
}
