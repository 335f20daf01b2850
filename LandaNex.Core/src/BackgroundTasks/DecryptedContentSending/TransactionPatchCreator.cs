/*
 * Builds the transaction patch that records where the uploaded decrypted content lives. Create
 * validates both arguments and branches on the DC type. Fss DCs get their own shape, and every
 * other type gets the common one. Either way, the result carries the task's transaction id and
 * exactly one document whose DecryptedContentUri is the remote document's Location.
 */
using System;
using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.Detectors;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending
{
    public class TransactionPatchCreator : ITransactionPatchCreator
    {
        public TransactionPatchCreator([NotNull] IDocumentTypeDetector documentTypeDetector)
        {
            this.documentTypeDetector = documentTypeDetector ?? throw new ArgumentNullException(nameof(documentTypeDetector));
        }

        public TransactionDTO Create(DecryptedContentSendingBackgroundTaskData taskData, RemoteDocument remoteDocument)
        {
            if (taskData == null)
            {
                throw new ArgumentNullException(nameof(taskData));
            }
            if (remoteDocument == null)
            {
                throw new ArgumentNullException(nameof(remoteDocument));
            }
            // Both null checks run before this branch, so neither builder ever receives a null
            // argument. Only DCType.Fss takes the Fss shape, and every other DCType falls through
            // to CreateCommonDTO.
            return taskData.DC.DCType == Data.DocumentCirculations.DCType.Fss ? CreateDTOForFss(taskData, remoteDocument) : CreateCommonDTO(taskData, remoteDocument);
        }

        private TransactionDTO CreateCommonDTO(DecryptedContentSendingBackgroundTaskData taskData, RemoteDocument remoteDocument)
        {
            return new TransactionDTO
            {
                Id = taskData.TransactionId,
                Documents = new[]
                    {
                        new DocumentDTO
                        {
                            // In the common shape the document is identified by the task
                            // document's own Id, and no type is set.
                            Id = taskData.Document.Id,
                            DecryptedContentUri = remoteDocument.Location,
                        }
                    }
            };
        }

        /// <summary>
        /// This shape differs from the common one in two ways. The document id is set to Guid.Empty
        /// instead of the task document's Id, and the Type is filled from the detector's result for
        /// the task document.
        /// </summary>
        private TransactionDTO CreateDTOForFss(DecryptedContentSendingBackgroundTaskData taskData, RemoteDocument remoteDocument)
        {
            return new TransactionDTO
            {
                Id = taskData.TransactionId,
                Documents = new[]
                    {
                        new DocumentDTO
                        {
                            Id = Guid.Empty,
                            Type = documentTypeDetector.DetectFor(taskData.Document),
                            DecryptedContentUri = remoteDocument.Location,
                        }
                    }
            };
        }

        private readonly IDocumentTypeDetector documentTypeDetector;
    }
}
