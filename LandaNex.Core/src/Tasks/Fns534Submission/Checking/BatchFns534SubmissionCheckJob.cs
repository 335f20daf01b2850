/*
 * Groups one submission-check job per circulation into a single batch job that runs under the
 * account of the first circulation, and reports how many circulations the group holds.
 */
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Checking
{
    public class BatchFns534SubmissionCheckJob : BatchJobBase
    {
        public BatchFns534SubmissionCheckJob(IFns534SubmissionDC[] dcs)
            : base(dcs.Select(x => new CheckFns534SubmissionJob(x)), dcs.First().GetAccount())
        {
            subJobsCount = dcs.Length;
        }

        public override string Text()
        {
            return $"Отправка на проверку группы представлений - {subJobsCount} шт.";
        }

        private readonly int subJobsCount;
    }
}
