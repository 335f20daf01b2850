/*
 * Starts log retrieval from the account's last recorded package time, looked up separately for
 * each package type requested.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter
{
    public class RetrieveLetterLogFromLastPackageTimeJob : RetrieveLetterLogJobBase
    {
        public RetrieveLetterLogFromLastPackageTimeJob(IAccount account)
            : base(account)
        {
        }

        public override DateTime GetFrom(IAccount account, Type packageType)
        {
            return account.GetLastPackageTime(packageType);
        }
    }
}
