namespace KE.API.ExternDocflowServiceV2.CheckResultDescriptions
{
    public interface ICheckResultDescription
    {
    }
}
