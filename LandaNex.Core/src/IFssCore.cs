/*
 * Extends IDCCore with building an IFssDC from a file name.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public interface IFssCore : IDCCore
    {
        IFssDC CreateDCFromFile(string filename);
    }
}
