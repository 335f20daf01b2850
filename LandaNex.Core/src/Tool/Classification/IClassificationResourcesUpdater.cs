/*
 * Starts classification resource updating through a parameterless Start call.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Classification
{
    public interface IClassificationResourcesUpdater
    {
        void Start();
    }
}
