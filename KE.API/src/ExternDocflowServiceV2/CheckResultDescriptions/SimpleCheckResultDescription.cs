namespace KE.API.ExternDocflowServiceV2.CheckResultDescriptions
{
    /// <summary>
    /// The result description of a docflow whose check tells nothing about the docflow as a whole.
    /// </summary>
    public class SimpleCheckResultDescription : ICheckResultDescription
    {
    }
}
