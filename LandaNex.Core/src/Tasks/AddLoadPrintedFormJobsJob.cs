/*
 * A standard-type job tied to an optional account, whose single task type,
 * AddLoadPrintedFormJobsTask, is also its main task; Text returns a fixed caption.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class AddLoadPrintedFormJobsJob : Job
    {
        /// <summary>
        /// The account may be null, as marked; it goes to the base job unchanged.
        /// </summary>
        public AddLoadPrintedFormJobsJob([CanBeNull] IAccount account)
            : base(JobType.jtStandard, account)
        {
        }

        public override string Text()
        {
            return "Запрос готовности печатных форм";
        }

        public override bool IsMainTask(ITask task)
        {
            return task is AddLoadPrintedFormJobsTask;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            yield return typeof(AddLoadPrintedFormJobsTask);
        }
    }
}
