/*
 * Ion log job that always starts from the minimal database date, so the account's last package
 * time never limits retrieval. Its task list, main task and open end come from
 * RetrieveFnsIonLogJobBase.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    /// <summary>
    /// Джоба получения всех новостей.
    /// </summary>
    [Obsolete("Старая джоба получения через новости. Новая на списках живет тут: RequestFns534IonLandaNexDocflowJob")]
    [RetrieveLogAllJob]
    public class RetrieveFnsIonLogAllJob : RetrieveFnsIonLogJobBase
    {
        public RetrieveFnsIonLogAllJob(IAccount account)
            : base(account)
        {
        }

        public override DateTime GetFrom(IAccount account, Type packageType)
        {
            return DateTimeExtensions.MinimalDbDateTime;
        }
    }
}
