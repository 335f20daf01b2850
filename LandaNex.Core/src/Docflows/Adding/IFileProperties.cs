/*
 * Holds what was found for one analyzed file: its path, GFV, an optional form name, the guessed
 * docflow kind and a warrant flag.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Adding
{
    public interface IFileProperties
    {
        [NotNull]
        string FilePath { get; }

        int GFV { get; }

        [CanBeNull]
        string FormName { get; }

        PossibleDCType PossibleDCType { get; }

        bool IsWarrant { get; }
    }
}
