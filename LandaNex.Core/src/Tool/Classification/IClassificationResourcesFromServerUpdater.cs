/*
 * Updates classification resources from a server and reports the outcome as a bool.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Classification
{
    public interface IClassificationResourcesFromServerUpdater
    {
        bool Update();
    }
}
