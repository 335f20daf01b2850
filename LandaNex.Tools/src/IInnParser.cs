/*
 * Turns a string that may be null into an INN string, or null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public interface IInnParser
    {
        [CanBeNull]
        string Parse([CanBeNull] string value);
    }
}
