using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace KE.API.Tools.Http
{
    /// <summary>
    /// Downloads a content by its address, refusing one larger than the given size.
    /// </summary>
    public interface IHttpDownloadService
    {
        IDataWithSize DownloadContent(string url, long maxSize);
    }
}
