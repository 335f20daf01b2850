/*
 * Start/stop contract for a scheduler of web-editor task queues.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks
{
    public interface IKELiteWebEditorTasksQueueScheduler
    {
        void Start();
        void Stop();
    }
}
