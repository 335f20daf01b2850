/*
 * Removes the big-data file at the given path.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.BigData
{
    public interface IBigDataFileRemover
    {
        void Remove(string filePath);
    }
}
