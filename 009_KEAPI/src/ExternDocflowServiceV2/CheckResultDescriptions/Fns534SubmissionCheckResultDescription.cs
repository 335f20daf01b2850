namespace KE.API.ExternDocflowServiceV2.CheckResultDescriptions
{
    public class Fns534SubmissionCheckResultDescription
    {
    }
}
