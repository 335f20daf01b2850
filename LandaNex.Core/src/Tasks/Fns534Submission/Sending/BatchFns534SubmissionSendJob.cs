/*
 * Groups one send job per submission circulation into a single batch job that reports how many
 * circulations it holds.
 */
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Sending
{
    public class BatchFns534SubmissionSendJob : BatchJobBase
    {
        /// <summary>
        /// The array must be non-empty, since First() throws InvalidOperationException on an empty
        /// one. The batch's account is taken from the first circulation only.
        /// </summary>
        public BatchFns534SubmissionSendJob(IFns534SubmissionDC[] dcs)
            : base(dcs.Select(x => new SendFns534SubmissionDCJob(x)),
		       dcs.First().GetAccount())
        {
            // The count is kept because the base only receives a lazy sequence of sub-jobs. Text
            // uses it.
            subJobsCount = dcs.Length;
        }

        public override string Text()
        {
            return string.Format("Отправка группы представлений в инспекции - {0} шт.", subJobsCount);
        }

        private readonly int subJobsCount;
    }
}
