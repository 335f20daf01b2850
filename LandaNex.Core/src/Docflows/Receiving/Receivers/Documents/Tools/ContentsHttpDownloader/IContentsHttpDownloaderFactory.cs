/*
 * CreateFor builds a non-null IContentsHttpDownloader bound to one IServerAccount, so a downloader
 * is made per account.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader
{
    public interface IContentsHttpDownloaderFactory
    {
        [NotNull]
        IContentsHttpDownloader CreateFor([NotNull] IServerAccount account);
    }
}
