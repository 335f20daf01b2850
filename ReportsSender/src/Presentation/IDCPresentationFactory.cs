/*
 * Gives the presentation used to show docflows of a given type.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.ReportsSender.Presentation
{
    public interface IDCPresentationFactory
    {
        [NotNull]
        DCPresentation Get(DCType dcType);
    }
}
