/*
 * Turns an array of document and check-task pairs into one batch job. Each pair becomes a
 * RequestFnsCheckResultJob sub-job, the batch runs under the account of the first pair's document
 * circulation, and the stored pair count goes into the display text.
 */
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534
{
    public class BatchRequestFnsCheckResultJob : BatchJobBase
    {
        [OnlyForNHibernate]
        protected BatchRequestFnsCheckResultJob()
            : base(null, null)
        {
        }

        /// <summary>
        /// The array must hold at least one pair, because First() throws InvalidOperationException
        /// on an empty array.
        /// </summary>
        public BatchRequestFnsCheckResultJob(CheckTaskWithDocument[] checkTasks)
            : base(checkTasks.Select(pair => new RequestFnsCheckResultJob(pair.Document, pair.CheckTask))
                   , checkTasks.First().Document.DC.GetAccount())
        {
            subJobsCount = checkTasks.Length;
        }

        public override string Text()
        {
            return string.Format("Получение результата проверки группы документов - {0} шт.", subJobsCount);
        }

        private readonly int subJobsCount;
    }
}
