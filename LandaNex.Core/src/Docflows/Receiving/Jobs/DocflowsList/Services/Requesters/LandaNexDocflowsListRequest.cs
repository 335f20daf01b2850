/*
 * Holds immutable parameters for one docflow-list request: the account, the docflow type, an
 * optional UTC last-change window and optional timestamp bounds.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Requesters
{
    public class LandaNexDocflowsListRequest
    {
        public LandaNexDocflowsListRequest([NotNull] IAccount account, [NotNull] string docflowType, DateTime? lastChangeDateTimeUTCFrom, DateTime? lastChangeDateTimeUTCTo, [CanBeNull] string timestampFrom, [CanBeNull] string timestampTo)
        {
            Account = account ?? throw new ArgumentNullException(nameof(account));
            DocflowType = docflowType ?? throw new ArgumentNullException(nameof(docflowType));
            LastChangeDateTimeUTCFrom = lastChangeDateTimeUTCFrom;
            LastChangeDateTimeUTCTo = lastChangeDateTimeUTCTo;
            TimestampFrom = timestampFrom;
            TimestampTo = timestampTo;
        }

        [NotNull]
        public IAccount Account { get; }

        [NotNull]
        public string DocflowType { get; }

        public DateTime? LastChangeDateTimeUTCFrom { get; }
        public DateTime? LastChangeDateTimeUTCTo { get; }

        [CanBeNull]
        public string TimestampFrom { get; }

        [CanBeNull]
        public string TimestampTo { get; }

        /// <summary>
        /// True when either bound holds a non-blank string. For example, TimestampFrom "  " with
        /// TimestampTo null gives false, and the requester then uses the date window instead.
        /// </summary>
        public bool HasTimestamp => !string.IsNullOrWhiteSpace(TimestampFrom) || !string.IsNullOrWhiteSpace(TimestampTo); 
    }
}
