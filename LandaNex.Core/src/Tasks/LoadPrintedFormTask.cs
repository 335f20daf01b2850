/*
 * Task run for LoadPrintedFormJob: it reads the job's print order and stored PrintResult, then
 * passes both to the injected implementation. If the order no longer exists, it does nothing.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class LoadPrintedFormTask : Task
    {
        public LoadPrintedFormTask(IPrintedFormOrderManager orderManager, ILoadPrintedFormTaskImpl taskImpl)
        {
            this.orderManager = orderManager;
            this.taskImpl = taskImpl;
        }

        protected override object DoExecute(IJob job)
        {
            // A direct cast, so any job type other than LoadPrintedFormJob fails with
            // InvalidCastException.
            PrintResult printResult = ((LoadPrintedFormJob)job).PrintResult;
            Guid printOrderId = ((LoadPrintedFormJob)job).PrintOrderId;
            PrintedFormOrder order = orderManager.Find(printOrderId);
            // A missing order is not an error: the task finishes with no result and the
            // implementation is skipped.
            if (order == null)
                return null;

            taskImpl.Execute(order, printResult);
            return null;
        }

        private readonly IPrintedFormOrderManager orderManager;
        private readonly ILoadPrintedFormTaskImpl taskImpl;
    }
}
