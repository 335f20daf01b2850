/*
 * Pairs each document of a docflow check result with a content source obtained by passing the
 * document's content link to the given downloader, and returns the pairs in a dictionary keyed by
 * document.
 */
using System;
using System.Collections.Generic;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks
{
    public class CheckResultRetriever : ICheckResultRetriever
    {
        public Dictionary<CheckDocument, IDataWithSize> LoadContentsForCheckResult(DocflowCheckResult docflowCheckResult, IContentsHttpDownloader contentsHttpDownloader)
        {
            if (contentsHttpDownloader == null)
                throw new ArgumentNullException(nameof(contentsHttpDownloader));

            // Sized to the document count, although documents without a link are skipped and leave
            // it smaller.
            var documentsAndContents = new Dictionary<CheckDocument, IDataWithSize>(docflowCheckResult.Documents.Count);

            foreach (var document in docflowCheckResult.Documents)
            {
                var contentLinkHref = document.ContentLink?.HRef;
                // A missing link or an empty href means the document is left out of the result,
                // not mapped to null.
                if (string.IsNullOrEmpty(contentLinkHref))
                    continue;

                // The Uri constructor throws on a malformed href, which stops the whole load.
                var contentsStreamProvider = contentsHttpDownloader.Download(new Uri(contentLinkHref));
                // Add throws if the same document key occurs twice in the result.
                documentsAndContents.Add(document, contentsStreamProvider);
            }

            return documentsAndContents;
        }
    }
}
