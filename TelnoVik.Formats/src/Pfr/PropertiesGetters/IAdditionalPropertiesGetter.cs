/*
 * Declares a source that builds a set of additional property entries.
 */
namespace TelnoVik.Formats.Pfr.PropertiesGetters
{
    using System.Collections.Generic;

    internal interface IAdditionalPropertiesGetter
    {
        HashSet<PropEntry> GetAdditionalProperties();
    }
}
