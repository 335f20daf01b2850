/*
 * Task that pushes the current state of a job's document circulation to listeners. It reloads the
 * circulation, attaches its bad-DC info, and publishes a DCUpdatedEvent on the notification bus.
 * It is not actual when the circulation no longer exists, which keeps DoExecute from loading a
 * deleted one.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class UpdateDCInUITask : Task
    {
        public UpdateDCInUITask([NotNull] IDCManager dcManager,
                                [NotNull] IBadDCInfoManager badDCManager,
                                [NotNull] INotificationBus notificationBus)
        {
            // Null dependencies are rejected when the task is built, not when it runs.
            this.dcManager = dcManager ?? throw new ArgumentNullException("dcManager");
            this.badDCManager = badDCManager ?? throw new ArgumentNullException("badDCManager");
            this.notificationBus = notificationBus ?? throw new ArgumentNullException("notificationBus");
        }

        public override bool IsActual(IJob job)
        {
            if (!base.IsActual(job))
                return false;
            // The cast assumes every job given to this task is an IDCJob, and any other job throws
            // InvalidCastException.
            IDCJob dcJob = (IDCJob)job;
            return dcManager.Exists(dcJob.DCId);
        }

        protected override object DoExecute(IJob job)
        {
            IDCJob dcJob = (IDCJob)job;
            IDC document = dcManager.GetDC(dcJob.DCId);
            // BadDCInfo is replaced with whatever the lookup returns, so the event carries current
            // bad-DC data and does not keep a stale value.
            document.BadDCInfo = badDCManager.FindByDCid(document.Id);
            notificationBus.Notify(new DCUpdatedEvent(document));
            return null;
        }

        private readonly IDCManager dcManager;
        private readonly IBadDCInfoManager badDCManager;
        private readonly INotificationBus notificationBus;
    }
}
