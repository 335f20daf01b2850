namespace TelnoVik.GARLENOR.ReportsSender.Gui.Questionnaires
{
    /// <summary>
    /// The jobs window is given it; it asks nothing of it yet.
    /// </summary>
    public class QuestionnaireFormDisplayDetector : IQuestionnaireFormDisplayDetector
    {
    }
}
