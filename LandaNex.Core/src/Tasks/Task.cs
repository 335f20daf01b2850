/*
 * Template for job tasks. Execute runs PreExecute, DoExecute and PostExecute in that order and
 * returns what DoExecute produced.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    /// <summary>
    /// Задание JobManager.
    /// </summary>
    public abstract class Task : ITask
    {
        protected abstract object DoExecute(IJob job);

        public object Execute(IJob job)
        {
            PreExecute(job);
            // If DoExecute throws, PostExecute does not run, because there is no try/finally.
            var result = DoExecute(job);
            PostExecute(job);
            return result;
        }

        public virtual bool IsActual(IJob job)
        {
            return true;
        }

        protected virtual void PreExecute(IJob job)
        {}

        protected virtual void PostExecute(IJob job)
        {}
    }
}
