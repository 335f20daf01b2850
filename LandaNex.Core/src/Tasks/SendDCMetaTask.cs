/*
 * Sends the current operator's name as the UserFullname meta entry of a job's DC, submits metrics,
 * then saves the entry locally and returns what the save returns. IsActual makes the task relevant
 * only when settings hold a non-empty current operator.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Sending;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.DCMetaService;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class SendDCMetaTask : Task
    {
        public SendDCMetaTask([NotNull] IDCMetaInfosManager dcMetaInfosManager, [NotNull] IDCManager dcManager, [NotNull] IOperatorsSettingsProvider operatorsSettingsProvider, [NotNull] IDCMetaServiceFactory dcMetaServiceFactory, [NotNull] ISentDCMetricsSender metricsSender)
        {
            if (metricsSender == null)
                throw new ArgumentNullException(nameof(metricsSender));
            this.dcMetaInfosManager = dcMetaInfosManager ?? throw new ArgumentNullException(nameof(dcMetaInfosManager));
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
            this.operatorsSettingsProvider = operatorsSettingsProvider ?? throw new ArgumentNullException(nameof(operatorsSettingsProvider));
            this.dcMetaServiceFactory = dcMetaServiceFactory ?? throw new ArgumentNullException(nameof(dcMetaServiceFactory));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
        }

        public override bool IsActual(IJob job)
        {
            return !string.IsNullOrEmpty(operatorsSettingsProvider.Settings.CurrentOperator);
        }

        protected override object DoExecute(IJob job)
        {
            var userFullName = operatorsSettingsProvider.Settings.CurrentOperator;
            // The job must be an IDCJob, or the cast throws InvalidCastException.
            var idcJob = (IDCJob)job;
            var dc = dcManager.GetDC(idcJob.DCId);
            var dcMetaService = dcMetaServiceFactory.Create(dc.GetAccount());

            var metaInfo = new DCMetaInfo(dc, "UserFullname", userFullName);
            // The remote send comes first, so if it fails, no metric is submitted and nothing is
            // saved locally.
            dcMetaService.Send(dc, metaInfo);
            metricsSender.TrySubmitDCMetaMetrics(dc, userFullName);
            // The local save follows the send and metrics, so the stored entry is the one that was
            // sent.
            return dcMetaInfosManager.Save(metaInfo);
        }

        private readonly IDCMetaInfosManager dcMetaInfosManager;
        private readonly IDCManager dcManager;
        private readonly IOperatorsSettingsProvider operatorsSettingsProvider;
        private readonly IDCMetaServiceFactory dcMetaServiceFactory;
        private readonly ISentDCMetricsSender metricsSender;
    }
}
