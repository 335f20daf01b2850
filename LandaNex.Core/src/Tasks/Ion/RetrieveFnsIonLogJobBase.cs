/*
 * Shared base for the Ion log jobs. It fixes DCType.Ion, recognises RetrieveFnsIonLogTask as the
 * main task, leaves To null and lists only that task. The start of the interval is not set here;
 * each subclass supplies it through GetFrom.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    /// <summary>
    /// Базовая джоба для всех джоб получения новостей.
    /// </summary>
    [Obsolete("Старая джоба получения через новости. Новая на списках живет тут: RequestFns534IonLandaNexDocflowJob")]
    public abstract class RetrieveFnsIonLogJobBase : LogJobBase
    {
        protected RetrieveFnsIonLogJobBase(IAccount account)
            : base(account, DCType.Ion)
        {
        }

        public override bool IsMainTask(ITask task)
        {
            return task is RetrieveFnsIonLogTask;
        }

        public override DateTime? To => null;

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            yield return typeof(RetrieveFnsIonLogTask);
        }
    }
}
