/*
 * Delegates to the jobs adder, passing it the running job unchanged, and returns null; which
 * request jobs get added is decided by the adder alone.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Fns
{
    public class CreateRequestDocflowJobsTask : Task
    {
        public CreateRequestDocflowJobsTask([NotNull] IRequestDocflowJobsAdder docflowJobsAdder)
        {
            if(docflowJobsAdder == null)
                throw new ArgumentNullException("docflowJobsAdder");
            // A null adder is rejected at construction, so DoExecute calls it without a check.
            this.docflowJobsAdder = docflowJobsAdder;
        }

        protected override object DoExecute(IJob job)
        {
            docflowJobsAdder.AddJobs(job);
            return null;
        }

        private readonly IRequestDocflowJobsAdder docflowJobsAdder;
    }
}
