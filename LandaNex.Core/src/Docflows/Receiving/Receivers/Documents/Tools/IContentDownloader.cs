/*
 * Download fetches a LandaNexDocument's content for an IDC and account as a non-null
 * DownloadedContent, the type that IDocumentContentDecryptor.Decrypt takes as input.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools
{
    public interface IContentDownloader
    {
        [NotNull]
        DownloadedContent Download([NotNull] LandaNexDocument document, [NotNull] IDC dc, [NotNull] IAccount account);
    }
}
