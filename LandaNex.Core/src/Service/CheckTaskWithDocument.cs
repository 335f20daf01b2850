/*
 * Immutable pair that keeps a document together with its check task, so batching code can group
 * tasks by the document's account without losing either part.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    using KE.API.ExternDocflowServiceV2.TransportObjects;

    using TelnoVik.GARLENOR.LandaNex.Core.Data;

    public class CheckTaskWithDocument
    {
        public CheckTaskWithDocument(IDocument document, CheckTask checkTask)
        {
            this.Document = document;
            this.CheckTask = checkTask;
        }

        public IDocument Document { get; }
        
        public CheckTask CheckTask { get; }
    }
}
