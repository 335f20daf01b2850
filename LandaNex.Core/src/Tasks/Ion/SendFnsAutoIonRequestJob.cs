/*
 * A job that sends an ION request to the inspection automatically. Its tasks are the before-send
 * tasks from SendDCJobMixin, then send access-rights verification, then SendAutoFnsIonRequestTask,
 * then the base task types. Access-rights exceptions end the job without a repeat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    internal class SendFnsAutoIonRequestJob : SendFnsIonRequestJobBase
    {
        public SendFnsAutoIonRequestJob([NotNull] IFnsIonDC dc)
            : base(dc)
        {
        }

        public SendFnsAutoIonRequestJob([NotNull] IFnsIonDC dc, [CanBeNull] IJobManager jobManager)
            : base(dc, jobManager)
        {
        }

        /// <summary>
        /// Used for NHibernate materialization; the state comes from storage, not from a
        /// circulation.
        /// </summary>
        [Tools.InformationAttributes.OnlyForNHibernate]
        private SendFnsAutoIonRequestJob()
        {
        }

        public override string Text()
        {
            return "Автоматическая отправка запроса ИОН в инспекцию";
        }

        public override IJobContinuationCapability GetJobContinuationCapability()
        {
            return new NoRepeatForExceptionContinuationCapability<IAccessRightsException>();
        }

        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            // Unlike CheckIonRequestJob, the job is actual whenever the circulation still exists;
            // neither base.IsActual nor any check-readiness flag is consulted.
            return dcManager.FindDC(DCId) != null;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // The order matters: rights are verified before the send task runs, and the mixin's
            // before-send tasks come ahead of both.
            return SendDCJobMixin.GetBeforeSendDCTasks(this)
                .Concat(new[] {typeof(VerifySendAccessRightsTask<IFnsIonDC>), typeof(SendAutoFnsIonRequestTask)})
                .Concat(base.GetTaskTypesInternal());
        }
    }
}
