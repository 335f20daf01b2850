/*
 * Each method pairs a fixed caption with its action, so a caption and its action cannot be
 * mismatched. isDefault is passed on unchanged.
 */
namespace TelnoVik.GARLENOR.ReportsSender.Views.AlternativeViewInfo
{
    /// <summary>
    /// The buttons the notices offer; their texts are the ones the notices name.
    /// </summary>
    public static class ViewButtonFactory
    {
        [NotNull]
        public static ViewButtonData CreateReceivePrintedFormsButtonData(bool isDefault)
        {
            return new ViewButtonData("Получить печатную форму", ViewButtonAction.ReceivePrintedForms, isDefault);
        }

        [NotNull]
        public static ViewButtonData CreateRequestPrintedFormButtonData(bool isDefault)
        {
            return new ViewButtonData("Подготовить печатную форму", ViewButtonAction.RequestPrintedForm, isDefault);
        }

        [NotNull]
        public static ViewButtonData CreateRetrieveCheckResultsButtonData(bool isDefault)
        {
            return new ViewButtonData("Получить результат", ViewButtonAction.RetrieveCheckResults, isDefault);
        }
    }
}
