namespace TelnoVik.GARLENOR.ReportsSender.Gui.Questionnaires
{
    /// <summary>
    /// Decides whether the questionnaire for the user is due. The jobs window is given it; no
    /// member is called yet.
    /// </summary>
    public interface IQuestionnaireFormDisplayDetector
    {
    }
}
