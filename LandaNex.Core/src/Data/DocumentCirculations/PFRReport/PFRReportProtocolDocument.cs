/*
 * Represents the protocol returned for a report, whose XML holds the send time, an affirmative
 * flag and an acknowledgement listing bunches and attachments. InitFields parses the content and
 * keeps it in parsedProtocolContent, which FindAppendixFilename reuses through GetParsedProtocol.
 * GetBunchesAndAttachmentsFilenames parses the content again. When the circulation does not hold
 * this document, it falls back to the circulation's own bunch and attachment documents.
 */
#region
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;
#endregion

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class PFRReportProtocolDocument : Document, IPFRReportBPIProtocolDocument
    {
        public PFRReportProtocolDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime)
            : base(dc, documentContent, creationTime)
        {
        }

        [OnlyForNHibernate]
        private PFRReportProtocolDocument()
        {
        }

        public bool HasDecryptedContentSent { get; set; }

        /// <summary>
        /// Compares the id's ToNumericString form with each attachment's DocumentId. Returns null
        /// when the protocol lists no attachments or none match, otherwise the first match's file
        /// name.
        /// </summary>
        [CanBeNull]
        public string FindAppendixFilename(Guid protocolAttachmentId)
        {
            var protocol = GetParsedProtocol();
            if (protocol.Attachments == null)
                return null;
            var protocolAttachmentIdString = protocolAttachmentId.ToNumericString();
            return Array.Find(protocol.Attachments, doc => doc.DocumentId == protocolAttachmentIdString)?.FileName;
        }

        /// <summary>
        /// Looks this document up in its circulation by Id; a found document of another type makes
        /// the cast throw. When found, its content is parsed again and bunch names then attachment
        /// names are returned, and bunches must be present. When not found, the file names of the
        /// circulation's bunch and attachment documents are used.
        /// </summary>
        public string[] GetBunchesAndAttachmentsFilenames()
        {
            var protocolDocument = (IPFRReportBPIProtocolDocument)DC.FindDocument(Id);
            var result = new List<string>();
            if (protocolDocument == null)
            {
                AddDocumentsFilenames<PFRBunchDocument>(result);
                AddDocumentsFilenames<IPFRAttachmentDocument>(result);
            }
            else
            {
                var protocol = protocolSerializer.DeSerialize(protocolDocument.GetDocumentContent().GetData());
                result.AddRange(protocol.Acknowledgement.Bunches.Select(x => x.FileName));
                if (protocol.Acknowledgement.Attachments != null)
                    result.AddRange(protocol.Acknowledgement.Attachments.Select(x => x.FileName));
            }
            return result.ToArray();
        }

        public override string UserType => "Протокол";

        public DateTime SendDateTime { get; private set; }

        public bool IsAffirmative { get; private set; }

        protected override ContentType GetContentType()
        {
            return ContentType.Xml;
        }

        protected override void InitFields(IDataWithSize data)
        {
            base.InitFields(data);
            parsedProtocolContent = protocolSerializer.DeSerialize(data);
            SendDateTime = parsedProtocolContent.SendDateTime;
            IsAffirmative = parsedProtocolContent.IsAffirmative;
        }

        /// <summary>
        /// Parses on first use when InitFields has not already filled the cache.
        /// </summary>
        private PFRReportProtocol GetParsedProtocol()
        {
            return parsedProtocolContent ?? (parsedProtocolContent = protocolSerializer.DeSerialize(GetDocumentContent().GetData()));
        }

        /// <summary>
        /// Names that are null or empty are dropped.
        /// </summary>
        private void AddDocumentsFilenames<T>(List<string> result) where T : class, IDocument
        {
            result.AddRange(DC.GetDocuments<T>().Where(x => !string.IsNullOrEmpty(x.FileName)).Select(x => x.FileName));
        }

        private static readonly PFRReportProtocolSerializer protocolSerializer = new PFRReportProtocolSerializer();

        [CanBeNull]
        private PFRReportProtocol parsedProtocolContent;
    }
}
