/*
 * Creates an IRemoteClassificationResourcesGetter through a parameterless Create call.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Classification
{
    public interface IRemoteClassificationResourcesGetterFactory
    {
        IRemoteClassificationResourcesGetter Create();
    }
}
