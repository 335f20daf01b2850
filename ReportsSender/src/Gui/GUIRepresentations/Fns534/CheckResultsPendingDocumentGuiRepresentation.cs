/*
 * Replaces the view of a pending check-results document with a notice that the result is being
 * prepared. The notice carries a button that retrieves check results.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.ReportsSender.Views.AlternativeViewInfo;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations.Fns534
{
    [RepresentationFor(typeof(CheckResultsPendingDocument))]
    [UsedImplicitly]
    public class CheckResultsPendingDocumentGuiRepresentation : DocumentGuiRepresentation
    {
        public CheckResultsPendingDocumentGuiRepresentation([NotNull] CheckResultsPendingDocument checkResultsPendingDocument, [NotNull] IDocumentViewInfoFactory documentViewInfoFactory, [NotNull] IPrintPossibilityDetector printPossibilityDetector)
            : base(checkResultsPendingDocument, documentViewInfoFactory, printPossibilityDetector)
        {
        }

        public override IAlternativeViewInfo GetAlternativeViewInfo()
        {
            // A new notice and button are built on each call, so no state is shared between views.
            var alternativeViewInfo = new AlternativeViewInfo("Результат проверки подготавливается",
                                                              "Нажмите на кнопку «Получить результат» — возможно результат проверки уже готов.");
            alternativeViewInfo.AddButton(ViewButtonFactory.CreateRetrieveCheckResultsButtonData(false));
            return alternativeViewInfo;
        }
    }
}
