/*
 * Outcome of starting or polling a print task as the app sees it. Exception is set only on failed
 * results, and TaskId is Guid.Empty if starting failed.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService
{
    public class PrintResult
    {
        public Guid TaskId { get; set; }
        public PrintStatus Status { get; set; }
        public string ContentUri { get; set; }
        public string ContentMimeType { get; set; }
        public Exception Exception { get; set; }
    }
}
