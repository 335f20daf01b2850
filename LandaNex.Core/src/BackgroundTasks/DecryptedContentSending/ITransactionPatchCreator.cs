/*
 * Builds a TransactionDTO from the task data and a RemoteDocument from the drive transport layer;
 * both inputs and the result are annotated non-null.
 */
using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending
{
    public interface ITransactionPatchCreator
    {
        [NotNull] TransactionDTO Create
        (
            [NotNull] DecryptedContentSendingBackgroundTaskData taskData,
            [NotNull] RemoteDocument remoteDocument
        );
    }
}
