/*
 * Extends the letter view for PFR letters with Direction, PfrOrgRegNum, a PfrLetterDCStatus and
 * the inspection title.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Letter
{
    public interface IPfrLetterDCViewDescriptor : ILetterDCViewDescriptor
    {
        string Direction { get; }

        string PfrOrgRegNum { get; }

        PfrLetterDCStatus Status { get; }

        string InspectionTitle { get; }
    }
}
