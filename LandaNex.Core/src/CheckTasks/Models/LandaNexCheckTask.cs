/*
 * Describes a check task by id and status, with error details and result that may each be null.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models
{
    public class LandaNexCheckTask
    {
        public Guid TaskId { get; set; }
        [CanBeNull]
        public LandaNexCheckTaskErrorInfo ErrorInfo { get; set; }
        public LandaNexCheckStatus Status { get; set; }
        [CanBeNull]
        public LandaNexCheckResultInfo Result { get; set; }
    }
}
