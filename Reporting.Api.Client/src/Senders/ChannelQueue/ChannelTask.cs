/*
 * Holds a batch of reports together with its try count and the earliest time it may be sent again;
 * MinValue makes a new task due at once.
 */
using System;
using Reporting.Api.Models.Reports;

namespace Reporting.Api.Client.Senders.ChannelQueue
{
    public class ChannelTask<TReport> where TReport : class, IReport
    {
        public TReport[] Reports { get; set; }
        public int TryCount { get; set; }
        public DateTime NextTryTime { get; set; } = DateTime.MinValue;
    }
}
