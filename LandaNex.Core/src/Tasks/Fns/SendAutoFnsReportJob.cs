/*
 * The sending job that CheckAutoFnsReportTask queues after a successful automatic check. It reuses
 * SendReportJob's tasks under its own name. Its actuality rule only requires that the document
 * circulation still exists. On failure, and when AutoFns error logging is enabled, it logs the
 * exception to the automatic-processing FNS inbox in the same way as the check job, then falls
 * through to base handling.
 */
using System;
using KE.API;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors.Loggers;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    internal class SendAutoFnsReportJob : SendReportJob
    {
        public SendAutoFnsReportJob([NotNull] IFnsReportDC dc)
            : base(dc)
        {
        }

        public SendAutoFnsReportJob([NotNull] IFnsReportDC dc, IJobManager jobManager)
            : base(dc, jobManager)
        {
        }

        protected override string Name
        {
            get { return "Автоматическая отправка отчета в инспекцию"; }
        }

        [OnlyForNHibernate]
        private SendAutoFnsReportJob()
        {
        }

        /// <summary>
        /// Does not call the base rule, so SendReportJob's CanSend condition is not applied; the
        /// job stays actual as long as FindDC finds the document circulation.
        /// </summary>
        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            return dcManager.FindDC(DCId) != null;
        }

        public override void ProcessException(Exception exception)
        {
            var settings = LandaNexCoreSettingsProvider.Instance.Settings;
            // Logging needs a document circulation and the AutoFns LogErrors setting; otherwise
            // only base handling runs.
            if (DC != null && settings.AutoFns.LogErrors)
            {
                var logger = KEContainer.Instance.Get<IErrorLogger>();
                var autoSettings = KEContainer.Instance.Get<IAutoCoreSettingsProvider>();
                logger.Log(autoSettings.Fns.Inbox.Path, DC, Text(), exception);
            }
            base.ProcessException(exception);
        }
    }
}
