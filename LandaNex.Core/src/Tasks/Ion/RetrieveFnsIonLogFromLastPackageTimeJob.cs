/*
 * Ion log job that resumes from the account's last package time for the requested package type.
 * Everything else, including the null To and the single RetrieveFnsIonLogTask, comes from
 * RetrieveFnsIonLogJobBase.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    /// <summary>
    /// Джоба, которая получает логи за последнее время.
    /// </summary>
    [Obsolete("Старая джоба получения через новости. Новая на списках живет тут: RequestFns534IonLandaNexDocflowJob")]
    public class RetrieveFnsIonLogFromLastPackageTimeJob : RetrieveFnsIonLogJobBase
    {
        public RetrieveFnsIonLogFromLastPackageTimeJob(IAccount account)
            : base(account)
        {
        }

        public override DateTime GetFrom(IAccount account, Type packageType)
        {
            return account.GetLastPackageTime(packageType);
        }
    }
}
