/*
 * Gets the content of a PFR report document. If the incoming document carries inline data, a
 * content URI or a decrypted content URI, the general content receiver downloads it. Otherwise the
 * content is read from a proxy created from the document id.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Pfr
{
    public class PfrBunchDocumentContentReceiver : IPfrBunchDocumentContentReceiver
    {
        public PfrBunchDocumentContentReceiver([NotNull] IDocumentContentReceiver documentContentReceiver)
        {
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
        }

        public IDataWithSize Receive(IAccount account, IPFRReportDC dc, LandaNexDocument document)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (account == null)
                throw new ArgumentNullException(nameof(account));

            // Null and empty inline data both count as no data. Example: empty ContentData with
            // both URIs null gives false, so the proxy path is taken.
            var hasContent = document.ContentData?.Any() == true ||
                             document.ContentUri != null ||
                             document.DecryptedContentUri != null;

            if (hasContent)
            {
                return documentContentReceiver.Receive(account, dc, document);
            }

            return GetBunchContent(document);
        }

        /// <summary>
        /// The account and circulation are not used on this path; only the document id reaches the
        /// proxy factory.
        /// </summary>
        private IDataWithSize GetBunchContent(LandaNexDocument landaNexDocument)
        {
            var reportData = DocumentProxyFactory.Create(landaNexDocument.Id).Data;

            return reportData;
        }

        private readonly IDocumentContentReceiver documentContentReceiver;
    }
}
