/*
 * Loads contents for a docflow check result through an HTTP downloader supplied by the caller. It
 * returns data with size keyed by CheckDocument, in a dictionary annotated never to be null.
 */
using System.Collections.Generic;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks
{
    public interface ICheckResultRetriever
    {
        [NotNull]
        Dictionary<CheckDocument, IDataWithSize> LoadContentsForCheckResult([NotNull] DocflowCheckResult docflowCheckResult, [NotNull] IContentsHttpDownloader contentsHttpDownloader);
    }
}
