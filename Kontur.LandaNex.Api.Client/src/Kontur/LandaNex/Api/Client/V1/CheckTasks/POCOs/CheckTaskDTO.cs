/*
 * A check task as the server reports it: its id, its state, its error details and its result.
 */
using System;

namespace Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs
{
    public class CheckTaskDTO
    {
        public Guid TaskId { get; set; }

        public CheckStatus Status { get; set; }

        public CheckTaskErrorInfoDTO ErrorInfo { get; set; }

        public CheckResultInfoDTO Result { get; set; }
    }
}
