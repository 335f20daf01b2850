/*
 * Period-bounded Fns log request job. It passes the caller's from and to bounds with DCType.Fns to
 * RequestLogForPeriodJobBase and treats RetrieveFnsLogTask as its main task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    /// <summary>
    /// Скорбная задача для получения фнс-писем за период.
    /// </summary>
    public class RequestFnsLogForPeriodJob : RequestLogForPeriodJobBase
    {
        public RequestFnsLogForPeriodJob(DateTime from, DateTime to, IAccount account)
            : base(from, to, account, DCType.Fns)
        {
        }

        public override bool IsMainTask(ITask task)
        {
            return task is RetrieveFnsLogTask;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // Repeat with count 1 builds a single-item sequence, so RetrieveFnsLogTask is listed
            // first and the base class's task types follow in their own order.
            return Enumerable.Concat(Enumerable.Repeat(typeof(RetrieveFnsLogTask), 1), base.GetTaskTypesInternal());
        }
    }
}
