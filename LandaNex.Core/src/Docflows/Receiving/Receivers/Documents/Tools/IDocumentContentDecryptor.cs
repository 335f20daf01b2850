/*
 * Decrypt turns a DownloadedContent from IContentDownloader into non-null IDataWithSize, using the
 * account, IDC and LandaNexDocument as context. None of the arguments may be null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools
{
    public interface IDocumentContentDecryptor
    {
        [NotNull]
        IDataWithSize Decrypt([NotNull] IAccount account, [NotNull] IDC dc, [NotNull] LandaNexDocument document, [NotNull] DownloadedContent downloadedContent);
    }
}
