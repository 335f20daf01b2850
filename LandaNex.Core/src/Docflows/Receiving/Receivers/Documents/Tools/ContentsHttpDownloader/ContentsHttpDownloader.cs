/*
 * Fetches a content link through the injected HTTP download service by its absolute URI, with a
 * fixed size cap, and returns the bytes as sized data.
 */
using System;
using KE.API.Tools.Http;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader
{
    public class ContentsHttpDownloader : IContentsHttpDownloader
    {
        public ContentsHttpDownloader([NotNull] IHttpDownloadService downloadService)
        {
            this.downloadService = downloadService ?? throw new ArgumentNullException("downloadService");
        }

        public IDataWithSize Download(Uri uri)
        {
            // A null link fails here, before the download service is called; only the absolute
            // form of the URI is passed on.
            if (uri == null) throw new ArgumentNullException("uri");

            // Downloads are capped at 4194304 bytes, which is 4 MiB (4 × 1024 × 1024).
            return downloadService.DownloadContent(uri.AbsoluteUri, 4194304);
        }

        private readonly IHttpDownloadService downloadService;
    }
}
