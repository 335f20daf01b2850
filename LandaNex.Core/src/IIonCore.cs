/*
 * Extends IDCCore with creating an IFnsIonDC from a file name, returned inside a non-null
 * DCCreationResult.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public interface IIonCore : IDCCore
    {
        [NotNull]
        DCCreationResult<IFnsIonDC> CreateDCFromFile(string filename);
    }
}
