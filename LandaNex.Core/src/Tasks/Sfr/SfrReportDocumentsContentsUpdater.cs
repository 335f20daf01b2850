/*
 * Writes the document contents returned by an SFR report check back into the DC. UpdateContentsFor
 * walks each checked document and decompresses any content whose size is not zero, using the
 * document's compression type. Only documents whose type is in TargetDocumentTypes are applied to
 * the DC. For those, UpdateDocument finds the matching DC document by id and replaces its content
 * through the SFR report manager. It also sets the file name when the check supplied one.
 */
using JetBrains.Annotations;
using KE.API;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using CheckDocument = KE.API.ExternDocflowServiceV2.TransportObjects.CheckDocument;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public class SfrReportDocumentsContentsUpdater : ISfrReportDocumentsContentsUpdater
    {
        private readonly ISfrReportDcManager sfrReportManager;
        private readonly IContentCompressor contentCompressor;
        private readonly IFormatsDocumentGetter formatsDocumentGetter;

        public SfrReportDocumentsContentsUpdater(
                    [NotNull] ISfrReportDcManager sfrReportManager,
                    [NotNull] IContentCompressor contentCompressor,
                    [NotNull] IFormatsDocumentGetter formatsDocumentGetter)
        {
            this.sfrReportManager = sfrReportManager ?? throw new ArgumentNullException(nameof(sfrReportManager));
            this.contentCompressor = contentCompressor ?? throw new ArgumentNullException(nameof(contentCompressor));
            this.formatsDocumentGetter = formatsDocumentGetter ?? throw new ArgumentNullException(nameof(formatsDocumentGetter));
        }

        /// <summary>
        /// The type set is built on each call from the instance array. Content is decompressed
        /// before the type check, so non-target entries are decompressed too.
        /// </summary>
        public void UpdateContentsFor(ISfrReportDC dc, Dictionary<CheckDocument, IDataWithSize> checkedDocs)
        {
            var targetDocumentTypesSet = new HashSet<string>(TargetDocumentTypes);
            foreach (var checkDoc in checkedDocs)
            {
                // Zero-size content skips the decompressor and is passed on as is.
                var content = checkDoc.Value.Size != 0
                    ? contentCompressor.Decompress(checkDoc.Value, checkDoc.Key.CompressionType)
                    : checkDoc.Value;

                if (targetDocumentTypesSet.Contains(checkDoc.Key.Type))
                {
                    UpdateDocument(content, checkDoc.Key.Id, checkDoc.Key.Filename, dc);
                }
            }
        }

        /// <summary>
        /// The lookup runs before the size check, so a checked document missing from the DC throws
        /// ApplicationException even when its content is empty.
        /// </summary>
        private void UpdateDocument(IDataWithSize content, Guid documentId, string filename, ISfrReportDC dc)
        {
            var document = dc.FindDocument(documentId);

            if (document == null)
            {
                throw new ApplicationException("Не найден документ для которого производилась проверка.");
            }

            // Empty content leaves both the stored content and the file name unchanged.
            if (content.Size == 0)
            {
                return;
            }
            sfrReportManager.UpdateDocumentContent(document, DocumentProxyFactory.Create(document.Id, content), formatsDocumentGetter);
            // A null or empty file name keeps the document's current name.
            if (!string.IsNullOrEmpty(filename))
            {
                document.SetFileName(filename);
            }
        }

        /// <summary>
        /// Holds a single type, the SFR report document. Adding a type here makes its checked
        /// content overwrite the matching DC documents.
        /// </summary>
        private readonly string[] TargetDocumentTypes =
        {
            DocumentType.SfrReport.ReportDocument
        };
    }
}
