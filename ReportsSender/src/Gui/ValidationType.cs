namespace TelnoVik.GARLENOR.ReportsSender.Gui
{
    /// <summary>
    /// When a rule of an ErrorProviderDecorator is checked.
    /// </summary>
    public enum ValidationType
    {
        All,
    }
}
