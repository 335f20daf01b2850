/*
 * Period-bounded Ion log request job. It hands the from and to bounds with DCType.Ion to
 * RequestLogForPeriodJobBase, treats RetrieveFnsIonLogTask as the main task and lists it before
 * the base class's task types. The Obsolete attribute points callers to the job named in its
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
	/// <summary>
	/// Скорбная задача для получения ион за период.
	/// </summary>
	[Obsolete("Старая джоба получения через новости. Новая на списках живет тут: RequestFns534IonLandaNexDocflowJob")]
	public class RequestFnsIonLogForPeriodJob : RequestLogForPeriodJobBase
	{
		public RequestFnsIonLogForPeriodJob(DateTime from, DateTime to, IAccount account)
			: base(from, to, account, DCType.Ion)
		{
		}

		public override bool IsMainTask(ITask task)
		{
			return task is RetrieveFnsIonLogTask;
		}

		protected override IEnumerable<Type> GetTaskTypesInternal()
		{
			return Enumerable.Concat(Enumerable.Repeat(typeof(RetrieveFnsIonLogTask), 1), base.GetTaskTypesInternal());
		}
	}
}
