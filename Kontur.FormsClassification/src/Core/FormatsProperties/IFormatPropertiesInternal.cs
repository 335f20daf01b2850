/*
 * Exposes the loaded format properties container and a lookup of bound properties for a gfv and an
 * attribute set.
 */
using System.Collections.Generic;
using Kontur.FormsClassification.FormatsProperties;

namespace Kontur.FormsClassification.Core.FormatsProperties
{
    public interface IFormatPropertiesInternal
    {
        FormatPropertiesContainer FormatPropertiesContainer { get; }
        Dictionary<string, string> GetBindedProperties(int gfv, Attributes attributes);
    }
}
