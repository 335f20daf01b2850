/*
 * Starts log retrieval from DateTimeExtensions.MinimalDbDateTime for every package type, ignoring
 * both the account and the type.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter
{
    [RetrieveLogAllJob]
    public class RetrieveLetterLogAllJob : RetrieveLetterLogJobBase
    {
        public RetrieveLetterLogAllJob(IAccount account)
            : base(account)
        {
        }

        public override DateTime GetFrom(IAccount account, Type packageType)
        {
            return DateTimeExtensions.MinimalDbDateTime;
        }
    }
}
