using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.ReportsSender.Presentation
{
    /// <summary>
    /// Every docflow type is shown as a tree of its documents.
    /// </summary>
    public class DCPresentationFactory : IDCPresentationFactory
    {
        public DCPresentation Get(DCType dcType)
        {
            return presentation;
        }

        private readonly DCPresentation presentation = new DCPresentation(new DCViewPresentation());
    }
}
