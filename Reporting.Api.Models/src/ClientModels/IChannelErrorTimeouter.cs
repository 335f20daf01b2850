/*
 * Given a retry count, supplies the next pause and whether to dequeue.
 */
using System;

namespace Reporting.Api.Models.ClientModels
{
    public interface IChannelErrorTimeouter
    {
        TimeSpan GetNextPauseTime(int tryCount);
        bool ShouldDequeue(int tryCount);
    }
}
