/*
 * A standard job that prepares the 2-НДФЛ printed form for an FNS report. It is built on
 * RequestPrintedFormJobBase with Create2NdflPrintedFormTask and
 * GfvIsNotSupportedPrintedFormsException as type arguments.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public class Create2NdflPrintedFormJob : RequestPrintedFormJobBase<Create2NdflPrintedFormTask, GfvIsNotSupportedPrintedFormsException>
    {
        /// <summary>
        /// Reads dc.GetReport().Id while building the base call, so dc must be non-null and have a
        /// report; jobManager is optional.
        /// </summary>
        public Create2NdflPrintedFormJob(IFnsReportDC dc, IJobManager jobManager = null)
            : base(JobType.jtStandard, dc, dc.GetReport().Id, jobManager)
        {
        }

        [OnlyForNHibernate]
        protected Create2NdflPrintedFormJob()
            : base(JobType.jtStandard)
        {
        }

        public override string Text()
        {
            return "Подготовка печатной формы (2-НДФЛ)";
        }

        /// <summary>
        /// Yields nothing, so this job declares no account-update task types.
        /// </summary>
        protected override IEnumerable<Type> GetUpdateAccountTasksTypes()
        {
            yield break;
        }
    }
}
