/*
 * A document in a check: its id, its role and where its content lies.
 */
using System;

namespace Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs
{
    public class CheckDocumentDTO
    {
        public Guid Id { get; set; }

        public DocumentType DocumentType { get; set; }

        /// <summary>
        /// This is an address of the content, not the bytes.
        /// </summary>
        public Uri ContentUri { get; set; }

        public string Filename { get; set; }
    }
}
