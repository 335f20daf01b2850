namespace TelnoVik.GARLENOR.ReportsSender.Gui.Questionnaires
{
    /// <summary>
    /// The one questionnaire window of the program. The jobs window is given it; no member is
    /// called yet.
    /// </summary>
    public interface IQuestionnaireFormSingleton
    {
    }
}
