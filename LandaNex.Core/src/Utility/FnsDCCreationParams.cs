/*
 * Holds the inputs for creating an FNS document circulation: the main document proxy, an optional
 * warrant proxy and attachments keyed by ReportAttachmentType. The byte-array and file
 * constructors turn their inputs into proxies through DocumentProxyFactory. Both then chain to the
 * proxy-based constructor, which is the only one that assigns the properties.
 */
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
    public class FnsDCCreationParams
    {
        /// <summary>
        /// Raw bytes carry no attachments, so the attachment list ends up empty.
        /// </summary>
        public FnsDCCreationParams(byte[] documentContent, [CanBeNull] byte[] warrantContent = null)
            : this(DocumentProxyFactory.Create(documentContent), warrantContent != null ? DocumentProxyFactory.Create(warrantContent) : null)
        {
        }

        public FnsDCCreationParams(TelnoVik.GARLENOR.Core.IFile documentFile, [CanBeNull] TelnoVik.GARLENOR.Core.IFile warrantFile = null, IEnumerable<KeyValuePair<ReportAttachmentType, TelnoVik.GARLENOR.Core.IFile>> attachments = null)
            :
                this(DocumentProxyFactory.Create(documentFile),
                     warrantFile != null ? DocumentProxyFactory.Create(warrantFile) : null,
                     attachments != null
                         ? attachments.Select(pair => new KeyValuePair<ReportAttachmentType, IFileDocumentProxy>(pair.Key, DocumentProxyFactory.Create(pair.Value))).ToList()
                         : null)
        {
        }

        public FnsDCCreationParams(IDocumentProxy document, [CanBeNull] IDocumentProxy warrant = null, IList<KeyValuePair<ReportAttachmentType, IFileDocumentProxy>> attachments = null)
        {
            Document = document;
            Warrant = warrant;
            // Attachments is never null after construction, while Document is stored as given
            // without a check.
            Attachments = attachments ?? new List<KeyValuePair<ReportAttachmentType, IFileDocumentProxy>>();
        }

        public IDocumentProxy Document { get; private set; }

        [CanBeNull]
        public IDocumentProxy Warrant { get; private set; }

        public IList<KeyValuePair<ReportAttachmentType, IFileDocumentProxy>> Attachments { get; private set; }
    }
}
