/*
 * Maps the DCType of the given dc to the docflow type string of a check task; only Fns,
 * Fns534Submission and Sfr are supported.
 */
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters
{
    public class DCTypeConverter : IDCTypeConverter
    {
        public string Convert(IDC dc)
        {
            if (dc == null)
                throw new System.ArgumentNullException(nameof(dc));
            switch (dc.DCType)
            {
                case DCType.Fns:
                    return "urn:docflow:fns534-report";
                case DCType.Fns534Submission:
                    return "urn:docflow:fns534-submission";
                case DCType.Sfr:
                    return "urn:docflow:sfr-report";
                // Any other DCType throws WrongDCTypeArgumentException carrying the dc, so there
                // is no fallback string.
                default:
                    throw new WrongDCTypeArgumentException(dc);
            }
        }
    }
}
