/*
 * Declares creating and saving a check protocol document for a document of a TDC, from the
 * protocol bytes, the check program's id, name and version, and nullable error and warning counts;
 * the content type defaults to Unknown.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface ICheckProtocolSaver<TDC> where TDC : IDC
    {
        IDocument CreateAndSaveCheckProtocol(
            TDC dc,
            IDocument document,
            string checkProgramId,
            byte[] protocolContent,
            int? errors,
            int? warnings,
            string programName,
            string programVersion,
            ContentType protocolContentType = ContentType.Unknown);
    }
}
