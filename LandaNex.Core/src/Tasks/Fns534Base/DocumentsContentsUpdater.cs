/*
 * Applies a server check response to a document circulation. Each returned document is
 * decompressed unless empty, then matched against the subclass's warrant type or target document
 * types. A match is either kept as warrant content or written into the matching document of the
 * circulation. After the loop, the warrant bytes (or null) go to the warrant assigner together
 * with the need-warrant flag. Subclasses supply only the two type filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KE.API;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using CheckDocument = KE.API.ExternDocflowServiceV2.TransportObjects.CheckDocument;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base
{
    public abstract class DocumentsContentsUpdater<TFns534DC> : IDocumentsContentsUpdater<TFns534DC>
        where TFns534DC : IFns534DC
    {
        private readonly IFnsManager fnsReportManager;
        private readonly IWarrantToDCAssigner warrantToDcAssigner;
        private readonly IContentCompressor contentCompressor;
        private readonly IFormatsDocumentGetter formatsDocumentGetter;

        /// <summary>
        /// Compared with CheckDocument.Type. Response documents whose type matches neither filter
        /// are ignored.
        /// </summary>
        public abstract string[] TargetDocumentTypes { get; }
        public abstract string TargetWarrantType { get; }

        protected DocumentsContentsUpdater(IFnsManager fnsReportManager, IWarrantToDCAssigner warrantToDcAssigner, IContentCompressor contentCompressor, IFormatsDocumentGetter formatsDocumentGetter)
        {
            this.fnsReportManager = fnsReportManager;
            this.warrantToDcAssigner = warrantToDcAssigner;
            this.contentCompressor = contentCompressor;
            this.formatsDocumentGetter = formatsDocumentGetter;
        }

        /// <summary>
        /// If several entries match TargetWarrantType, the last one enumerated wins. The warrant
        /// test runs first, so a type listed in both filters is treated only as the warrant.
        /// </summary>
        public void UpdateContentsFor(
            TFns534DC dc,
            Dictionary<CheckDocument, IDataWithSize> checkedDocs,
            NeedWarrantFlag needWarrantFlag)
        {
            IDataWithSize warrantContent = null;
            foreach (var document in checkedDocs)
            {
                // Zero-size content is passed on as is, without calling the decompressor.
                var content = document.Value.Size == 0
                                 ? document.Value
                                 : contentCompressor.Decompress(document.Value, document.Key.CompressionType);

                if (document.Key.Type == TargetWarrantType)
                    warrantContent = content;
                else if (TargetDocumentTypes.Contains(document.Key.Type))
                    UpdateDocument(content, document.Key.Id, document.Key.Filename, dc);
            }

            // Called even when no warrant was returned, in which case null bytes are passed.
            warrantToDcAssigner.AssignFromCheckResponse(dc, warrantContent?.ReadAllBytes(), "", needWarrantFlag);
        }

        /// <summary>
        /// The lookup happens before the size check, so an unknown document id throws
        /// ApplicationException even when its content is empty. Empty content leaves the existing
        /// document untouched.
        /// </summary>
        private void UpdateDocument(IDataWithSize content, Guid documentId, string filename, IFns534DC dc)
        {
            var document = dc.FindDocument(documentId);
            if (document == null)
                throw new ApplicationException("Не найден документ для которого производилась проверка.");

            if (content.Size == 0)
                return;

            fnsReportManager.UpdateDocumentContent(document, DocumentProxyFactory.Create(document.Id, content), formatsDocumentGetter);

            // The file name is replaced only when the response provides a non-empty one.
            if (!string.IsNullOrEmpty(filename))
                document.SetFileName(filename);
        }
    }
}
