/*
 * Removes stored data described by a content file info from a given files directory.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.BigData
{
    public interface IBigDataComplexRemover
    {
        void Remove(DocumentContentFileInfo contentFileInfo, string filesDirectory);
    }
}
