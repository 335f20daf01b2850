/*
 * Declares how sections from a parsed SFR document are added to a stored SFR report document. It
 * also declares how one section, given by its info record, is removed.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface ISfrSectionManager
    {
        void AddSectionsToDocument(
            [NotNull] LandaNexSfrDocument landaNexSfrDocument,
            [NotNull] SfrReportDocument report);

        void RemoveSection([NotNull] SfrSectionInfo sectionInfo);
    }
}
