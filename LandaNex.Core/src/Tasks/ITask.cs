namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    // ReSharper disable once CheckNamespace
    public interface ITask
    {
        /// <summary>
        /// Runs one step of a job.
        /// </summary>
        object Execute(IJob job);
        bool IsActual(IJob job);
    }
}
