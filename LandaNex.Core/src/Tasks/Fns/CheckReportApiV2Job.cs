/*
 * A job that checks an FNS report, trying a synchronous wait before going async. It lists the
 * access-rights verification, then CheckReportApiV2Task, then the base job's task types, and
 * CheckReportApiV2Task is its main task.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public class CheckReportApiV2Job : CheckReportJobBase
    {
        public CheckReportApiV2Job(IFnsReportDC dc) : base(dc)
        {
        }

        /// <summary>
        /// Used only by NHibernate when it loads the job.
        /// </summary>
        [OnlyForNHibernate]
        private CheckReportApiV2Job()
        {
        }

        public override bool IsMainTask(ITask task)
        {
            return task is CheckReportApiV2Task;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // The rights verification is listed ahead of the check task, and the base class's task
            // types are appended after both.
            return new[]
                {
                    typeof(VerifyCheckAccessRightsTask<Data.IFnsDC>),
                    typeof(CheckReportApiV2Task),
                }.Concat(base.GetTaskTypesInternal());
        }

        protected override string Name => "Проверка отчета";
    }
}
