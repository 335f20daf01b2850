/*
 * Splits an SFR document's additional properties into sections keyed by a numeric prefix. Each
 * enabled section becomes a section object with its Gfv, short form name and subsections.
 * ExtractFrom groups the entries, keeps the groups whose Format entry is true, and builds one
 * section per kept group, passing that group's entries to the subsections extractor. Any group
 * lacking a parsable Format entry, and any kept group lacking a parsable gfv entry, makes the
 * whole call throw.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    using TelnoVik.Formats;
    using TelnoVik.GARLENOR.LandaNex.Tools.Classification;
    using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

    #endregion

    public class LandaNexSfrDocumentSectionExtractor : IKELiteSfrDocumentSectionExtractor
    {
        public LandaNexSfrDocumentSectionExtractor([NotNull] IKELiteFormGetter landaNexFormGetter,
                                                 [NotNull] IKELiteSfrDocumentSubsectionsExtractor
                                                       landaNexSfrDocumentSubsectionsExtractor)
        {
            if(landaNexFormGetter == null)
                throw new ArgumentNullException("landaNexFormGetter");
            this.landaNexFormGetter = landaNexFormGetter;
            if(landaNexSfrDocumentSubsectionsExtractor == null)
                throw new ArgumentNullException("landaNexSfrDocumentSubsectionsExtractor");
            this.landaNexSfrDocumentSubsectionsExtractor = landaNexSfrDocumentSubsectionsExtractor;
        }

        public List<LandaNexSfrDocumentSection> ExtractFrom(List<PropEntry> additionalProperties)
        {
            if(additionalProperties == null)
                throw new ArgumentNullException("additionalProperties");
            Dictionary<string, List<KeyValuePair<string, string>>> sectionsDictionary = GetSectionsDictionaryFor(additionalProperties);
            // Groups whose Format flag is false are dropped silently. GetFormat throws for a group
            // with no boolean Format entry, which aborts the whole extraction.
            return sectionsDictionary.Where(x => GetFormat(x.Key, x.Value)).Select(x => GetSectionFor(x.Value)).ToList();
        }

        private LandaNexSfrDocumentSection GetSectionFor(List<KeyValuePair<string, string>> additionalProperties)
        {
            // The Gfv comes from a gfv entry inside the group, not from the group's numeric
            // prefix.
            int gfv = GetGfvFor(additionalProperties);
            return new LandaNexSfrDocumentSection
                {Gfv = gfv, ShortFormName = landaNexFormGetter.GetFormForGFV(gfv).ShortName, Subsections = landaNexSfrDocumentSubsectionsExtractor.Extract(additionalProperties)};
        }

        private int GetGfvFor(List<KeyValuePair<string, string>> additionalProperties)
        {
            foreach(KeyValuePair<string, string> pair in additionalProperties)
            {
                // The first key ending in "gfv" wins. The check is case-sensitive, and int.Parse
                // throws on a non-numeric value.
                if(pair.Key.EndsWith("gfv"))
                {
                    return int.Parse(pair.Value);
                }
            }
            throw new ApplicationException("Не смогли определить Gfv раздела");
        }

        private Dictionary<string, List<KeyValuePair<string, string>>> GetSectionsDictionaryFor(List<PropEntry> additionalProperties)
        {
            Dictionary<string, List<KeyValuePair<string, string>>> result = new Dictionary<string, List<KeyValuePair<string, string>>>();
            foreach(PropEntry entry in additionalProperties)
            {
                // Only keys made of digits, a slash and the rest are kept. "12/Format" goes to
                // group "12" as property "Format", while "Inn" or "a/b" is ignored.
                Regex regex = new Regex(@"^(?<gfv>\d+)/(?<prop>.*)$");
                Match match = regex.Match(entry.Key);
                if(match.Success)
                {
                    string gfv = match.Groups["gfv"].Value;
                    string propName = match.Groups["prop"].Value;
                    // Entries keep their input order within each group, and the first-match
                    // lookups below depend on that order.
                    if(!result.ContainsKey(gfv))
                        result[gfv] = new List<KeyValuePair<string, string>>();
                    result[gfv].Add(new KeyValuePair<string, string>(propName, entry.Value));
                }
            }
            return result;
        }

        private bool GetFormat(string gf, List<KeyValuePair<string, string>> additionalProperties)
        {
            foreach(KeyValuePair<string, string> pair in additionalProperties)
            {
                bool format;
                // A key starting with "Format" whose value is not a boolean is skipped, so a later
                // matching entry can still decide. The first parsable one wins.
                if(pair.Key.StartsWith("Format", StringComparison.InvariantCultureIgnoreCase) && bool.TryParse(pair.Value, out format))
                {
                    return format;
                }
            }
            throw new ApplicationException("Не смогли определить наличие раздела с Gfv: '" + gf + "'");
        }

        private readonly IKELiteFormGetter landaNexFormGetter;
        private readonly IKELiteSfrDocumentSubsectionsExtractor landaNexSfrDocumentSubsectionsExtractor;
    }
}
