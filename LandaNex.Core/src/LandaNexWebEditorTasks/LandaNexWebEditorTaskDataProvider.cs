/*
 * Resolves a task's DC through the DC manager and builds the task data from it. The checks run in
 * order, and each throws LandaNexWebEditorTaskDataGettingException: the DC must exist, must not be
 * sent according to the status detector, and must have an account. The editor document id is
 * copied from the task unchanged.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks
{
    using System;

    using JetBrains.Annotations;

    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DB;
    using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Exceptions;
    using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Tools;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

    public class LandaNexWebEditorTaskDataProvider : IKELiteWebEditorTaskDataProvider
    {
        public LandaNexWebEditorTaskDataProvider([NotNull] IDCManager dcManager, [NotNull] IDCStatusDetector dcStatusDetector)
        {
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
            this.dcStatusDetector = dcStatusDetector ?? throw new ArgumentNullException(nameof(dcStatusDetector));
        }

        public LandaNexWebEditorTaskData GetFor([NotNull] LandaNexWebEditorTask task)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));

            var dcId = task.DCId;
            var dc = dcManager.FindDC(dcId);
            if (dc == null)
                throw new LandaNexWebEditorTaskDataGettingException($"DC with id '{dcId}' does not exist", null);
            // A sent DC is rejected before its account is read, so polling never updates a DC the
            // detector reports as sent.
            if (dcStatusDetector.WasSent(dc))
                throw new LandaNexWebEditorTaskDataGettingException($"DC with id '{dcId}' was sent", null);
            var account = dc.Account;
            if (account == null)
                throw new LandaNexWebEditorTaskDataGettingException($"Account for dc with id '{dcId}' does not exist", null);
            return new LandaNexWebEditorTaskData(account, dc, task.DocumentIdInEditor);
        }

        private readonly IDCManager dcManager;
        private readonly IDCStatusDetector dcStatusDetector;
    }
}
