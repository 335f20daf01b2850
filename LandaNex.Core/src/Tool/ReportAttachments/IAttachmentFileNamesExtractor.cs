/*
 * Lists report attachment file names paired with their ReportAttachmentType, from either an
 * IDocumentProxy or a LandaNexDocument; both overloads return non-null lists.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.ReportAttachments
{
    public interface IAttachmentFileNamesExtractor
    {
        /// <summary>
        /// A list of pairs, unlike a dictionary, permits repeated attachment types.
        /// </summary>
        [NotNull]
        IList<KeyValuePair<ReportAttachmentType, string>> GetReportAttachmentFilenames(IDocumentProxy reportFileProxy);

        [NotNull]
        IList<KeyValuePair<ReportAttachmentType, string>> GetReportAttachmentFilenames(LandaNexDocument formatsDocument);
    }
}
