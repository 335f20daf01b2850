/*
 * Download fetches the contents at a System.Uri and returns them as non-null IDataWithSize.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader
{
    public interface IContentsHttpDownloader
    {
        [NotNull]
        IDataWithSize Download([NotNull] System.Uri uri);
    }
}
