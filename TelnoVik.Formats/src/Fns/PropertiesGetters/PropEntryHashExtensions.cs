/*
 * Adds a PropEntry to a set only when its Value is not null, so callers can offer readings that
 * may be absent without checking them first.
 */
using System.Collections.Generic;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Tools;
using TelnoVik.Formats.Fns.ReportingPeriodReaders;
using TelnoVik.Formats.Fns.Tools;

namespace TelnoVik.Formats.Fns.PropertiesGetters
{
    public static class PropEntryHashExtensions
    {
        public static void AddIfSignificant(this HashSet<PropEntry> hash, PropEntry entry)
        {
            // Only null is filtered: an empty string is still added.
            if(entry.Value != null)
                hash.Add(entry);
        }
    }
}
