/*
 * Parses an InnKpp from a string through ParseFromUN; both the input and the result may be null.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public interface IInnKppParser
    {
        [CanBeNull]
        InnKpp ParseFromUN([CanBeNull] string value);
    }
}
