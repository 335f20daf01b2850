namespace TelnoVik.GARLENOR.ReportsSender.Views.AlternativeViewInfo
{
    /// <summary>
    /// What a button of a notice asks the program to do for the shown docflow.
    /// </summary>
    public enum ViewButtonAction
    {
        ReceivePrintedForms,
        RequestPrintedForm,
        RetrieveCheckResults,
    }
}
