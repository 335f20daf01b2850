namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.TaskCreators
{
    /// <summary>
    /// Task-creator subtype that adds no members and differs only as a type.
    /// </summary>
    public interface IAdditionalDocflowListGettingJobTasksCreatorForRequest : IDocflowListGettingJobTasksCreator
    {
    }
}
