/*
 * Runs the automatic check of an FNS report document circulation as a job. Its task list is an
 * access-rights verification, then CheckAutoFnsReportTask, then whatever the base job adds, and
 * IsMainTask marks the check task as the principal one. When the job fails and AutoFns error
 * logging is enabled, the exception is logged against the automatic-processing FNS inbox path.
 * Base exception handling runs afterwards in every case.
 */
using KE.API;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors.Loggers;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public class CheckAutoFnsReportJob : CheckReportJobBase
    {
        public CheckAutoFnsReportJob(IFnsReportDC dc)
            : base(dc)
        {
        }

        [OnlyForNHibernate]
        private CheckAutoFnsReportJob()
        {
        }

        public override bool IsMainTask(ITask task)
        {
            return task is CheckAutoFnsReportTask;
        }

        public override void ProcessException(Exception exception)
        {
            var settings = LandaNexCoreSettingsProvider.Instance.Settings;
            // A job restored without a document circulation has nothing to log against, so logging
            // is skipped when DC is null.
            if (DC != null && settings.AutoFns.LogErrors)
            {
                var logger = KEContainer.Instance.Get<IErrorLogger>();
                var autoSettings = KEContainer.Instance.Get<IAutoCoreSettingsProvider>();
                logger.Log(autoSettings.Fns.Inbox.Path, DC, Text(), exception);
            }
            // Runs whether or not the error was logged, so normal failure handling never depends
            // on the logging settings.
            base.ProcessException(exception);
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // The order matters: access rights are verified before the check task runs, and the
            // base job's tasks follow both.
            return new[]
                {
                    typeof (VerifyCheckAccessRightsTask<IFnsDC>),
                    typeof (CheckAutoFnsReportTask)
                }
                .Concat(base.GetTaskTypesInternal());
        }

        protected override string Name
        {
            get { return "Автоматическая проверка отчета"; }
        }
    }
}
