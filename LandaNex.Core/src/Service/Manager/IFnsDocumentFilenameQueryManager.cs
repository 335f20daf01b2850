/*
 * Declares filename lookups: test one report filename, or get back which of the given attachment
 * filenames already exist.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IFnsDocumentFilenameQueryManager
    {
        bool ContainsReportFilename([NotNull] string filename);
        IList<string> GetExistingAttachmentFilenames(string[] filenames);
    }
}
