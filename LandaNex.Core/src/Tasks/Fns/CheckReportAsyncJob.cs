/*
 * A job that sends a report for checking without waiting for the result. It uses the same task
 * order as CheckReportApiV2Job but with CheckReportApiV2AsyncTask as the check step and main task,
 * so a check still running when created becomes an async task.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public class CheckReportAsyncJob : CheckReportJobBase
    {
        public CheckReportAsyncJob(IFnsReportDC dc)
            : base(dc)
        {
        }

        [OnlyForNHibernate]
        private CheckReportAsyncJob()
        {
        }

        /// <summary>
        /// Only the async check task counts as main; the rights verification and the base task
        /// types don't.
        /// </summary>
        public override bool IsMainTask(ITask task)
        {
            return task is CheckReportApiV2AsyncTask;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            return new[]
                {
                    typeof(VerifyCheckAccessRightsTask<Data.IFnsDC>),
                    typeof(CheckReportApiV2AsyncTask),
                }.Concat(base.GetTaskTypesInternal());
        }

        protected override string Name => "Отправка на проверку отчета";
    }
}
