/*
 * Declares a contract that describes the assembly of a type as a string.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Types
{
    public interface ITypeInformationProvider
    {
        [NotNull]
        string GetAssemblyInformation([NotNull] Type type);
    }
}
