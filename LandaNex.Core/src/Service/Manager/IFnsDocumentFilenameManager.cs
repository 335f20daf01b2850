/*
 * Declares tracking of document filenames: record a document's name, test whether a name is known,
 * and validate a report filename together with its typed attachment names.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IFnsDocumentFilenameManager
    {
        void SaveFilename(IDocument document);
        bool Contains(string filename);
        void ValidateFilenames(string reportFilename, List<LandaNexTuple<ReportAttachmentType, string>> attachments);
    }
}
