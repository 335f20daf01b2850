namespace KE.API.ExternDocflowServiceV2.CheckResultDescriptions
{
    /// <summary>
    /// What a check found about the docflow as a whole; its kind depends on the docflow.
    /// </summary>
    public interface ICheckResultDescription
    {
    }
}
