/*
 * A task adapter for the submission check. It resolves the submission DC from the job and builds
 * the extern API v2 FNS 534 submission checker for the job's account. It then hands the account,
 * DC and checker to the check implementation, whose returned DC becomes the task result.
 */
using System;
using JetBrains.Annotations;
using KE.API.ExternDocflowServiceV2;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Checking
{
    public class CheckFns534SubmissionTask : Task
    {
        public CheckFns534SubmissionTask([NotNull] IFns534SubmissionDCManager dcManager,
            [NotNull] IWebTransportFactory webTransportFactory,
            [NotNull] ICheckFns534SubmissionTaskImpl checkSubmissionTaskImpl)
        {
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
            this.webTransportFactory = webTransportFactory ?? throw new ArgumentNullException(nameof(webTransportFactory));
            this.checkSubmissionTaskImpl = checkSubmissionTaskImpl ?? throw new ArgumentNullException(nameof(checkSubmissionTaskImpl));
        }

        protected override object DoExecute(IJob job)
        {
            // The job must be an IDCJob, or the cast throws.
            var dc = ((IDCJob) job).GetDC<IFns534SubmissionDC>(dcManager);
            var account = job.GetAccount();
            // A new extern API v2 service is created per execution, so it matches whichever
            // account the job currently holds.
            IExternDocflowApiV2Checker docflowChecker = webTransportFactory.CreateExternApiV2Service(account)
                .Fns534SubmissionDocflowChecker;
            return checkSubmissionTaskImpl.DoExecute(account, dc, docflowChecker);
        }

        private readonly IFns534SubmissionDCManager dcManager;
        private readonly IWebTransportFactory webTransportFactory;
        private readonly ICheckFns534SubmissionTaskImpl checkSubmissionTaskImpl;
    }
}
