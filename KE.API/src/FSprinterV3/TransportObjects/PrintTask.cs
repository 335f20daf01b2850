using System;

namespace KE.API.FSprinterV3.TransportObjects
{
    /// <summary>
    /// A print task as the service reports it; ResultUri (a drive link) and ResultMimeType are set
    /// once it is Completed, ErrorInfo once it Failed.
    /// </summary>
    public class PrintTask
    {
        public Guid TaskId { get; set; }

        public PrintStatus Status { get; set; }

        public string ResultUri { get; set; }

        public string ResultMimeType { get; set; }

        public ErrorInfo ErrorInfo { get; set; }
    }
}
