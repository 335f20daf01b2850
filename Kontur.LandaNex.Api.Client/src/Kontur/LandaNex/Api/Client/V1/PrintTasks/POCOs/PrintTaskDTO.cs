/*
 * A print task as the server reports it: its id, its status, and its error or result details.
 */
using System;

namespace Kontur.LandaNex.Api.Client.V1.PrintTasks.POCOs
{
    public class PrintTaskDTO
    {
        public Guid TaskId { get; set; }

        public PrintStatus Status { get; set; }

        public PrintTaskErrorInfoDTO ErrorInfo { get; set; }

        public PrintResultInfoDTO PrintResultInfo { get; set; }
    }
}
