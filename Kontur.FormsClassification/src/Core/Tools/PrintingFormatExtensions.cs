/*
 * Builds the list of print options for a form from string properties keyed by print technology.
 * GetPrintOptions reads the comma-separated technology list. For each technology it expands the
 * ":options" pattern into option sets and pairs each set with each entry of the ":formats" list,
 * attaching that technology's template path and size limit. Option patterns are split by comma
 * into alternatives and each alternative by '|' into parts. Optional parts are expanded into every
 * include/omit combination through a Cartesian product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Kontur.FormsClassification.Core.Printing;

namespace Kontur.FormsClassification.Core.Tools
{
    public static class PrintingFormatExtensions
    {
        [NotNull]
        private static string[] GetPrintTechnologies([NotNull] this Form form)
        {
            var printers = form.Properties["printers"];
            // Technologies are read only when the printers property contains the substring "fsp";
            // otherwise the form yields no print options at all.
            if (string.IsNullOrEmpty(printers) || !printers.Contains("fsp"))
                return new string[0];

            // Entries are split on commas, empty entries are dropped and spaces are trimmed, so "
            // a , b" gives "a" and "b".
            return !string.IsNullOrEmpty(form.Properties["printTechnology"])
                ? form.Properties["printTechnology"].Split(new []{','}, StringSplitOptions.RemoveEmptyEntries).Select(f => f.Trim(' ')).ToArray()
                : new string[0];
        }

        [NotNull]
        private static string[] GetPrintTechnologyFormats([NotNull] this Form form, [NotNull] string printTechnology)
        {
            var formatKey = printTechnology + ":formats";
            if (!string.IsNullOrEmpty(form.Properties[formatKey]))
                return form.Properties[formatKey].Split(new []{','}, StringSplitOptions.RemoveEmptyEntries).Select(f => f.Trim(' ')).ToArray();
            return new string[0];
        }

        [CanBeNull]
        private static int? GetPrintTechnologySizeLimit([NotNull] this Form form, [NotNull] string printTechnology)
        {
            var key = printTechnology + ":sizeLimitMb";
            int sizeLimit;
            // A missing, empty or non-integer value gives null instead of throwing.
            return string.IsNullOrEmpty(form.Properties[key]) || !int.TryParse(form.Properties[key].Trim(' '), out sizeLimit) 
                ? (int?)null 
                : sizeLimit;
        }

        [NotNull]
        private static string[][] GetPrintTechnologyOptions([NotNull] this Form form, [NotNull] string printTechnology)
        {
            var optionsKey = printTechnology + ":options";
            // Without an options pattern the technology still yields exactly one empty option set,
            // so its formats still produce print options.
            return string.IsNullOrEmpty(form.Properties[optionsKey]) ? new[] { new string[0] } : ParsePrintOptions(form.Properties[optionsKey]);
        }

        [CanBeNull]
        private static string GetTemplatePath([NotNull] this Form form, [NotNull] string printTechnology)
        {
            var formId = form.Id;
            var key = printTechnology + ":templatePath";
            string templatePath;
            // templatePath stays null here when the key is absent, and that null is what gets
            // passed to the mask replacement with the form id.
            form.Properties.TryGetValue(key, out templatePath);
            templatePath = MaskReplacer.ReplaceGfv(templatePath, formId);
            return templatePath;
        }

        [NotNull]
        private static string[][] ParsePrintOptions([NotNull] string options)
        {
            return SplitOptions(options)
                .Distinct()
                .Select(x => x.ToArray())
                .ToArray();
        }

        [NotNull]
        internal static IEnumerable<IEnumerable<string>> CalculateProductCore([NotNull] IEnumerable<string[]> arrays)
        {
            // Starts from one empty sequence and, for each array, appends each of its items to
            // each sequence built so far; an empty input yields one empty sequence. Example:
            // [["a",""],["b"]] gives ["a","b"] and ["","b"].
            return arrays.Aggregate((IEnumerable<IEnumerable<string>>)new[] { Enumerable.Empty<string>() }, (accumulator, sequence) => accumulator.SelectMany(accseq => sequence, (accseq, item) => accseq.Concat(new[] { item })));
        }

        [NotNull]
        internal static IEnumerable<string[]> SplitOption([NotNull] string s)
        {
            var subArrays = s.Split(new[] {'|'}, StringSplitOptions.RemoveEmptyEntries);
            foreach (var subArray in subArrays)
            {
                var trimmed = subArray.Trim(' ');
                // The literal two single quotes yield only an empty string, so that part adds
                // nothing to any combination.
                if (trimmed == "''")
                {
                    yield return new[] { string.Empty };
                    continue;
                }
                // A trailing '!' marks a required part, which yields only itself; TrimEnd removes
                // every trailing '!'.
                if (trimmed.EndsWith("!"))
                {
                    yield return new[] {trimmed.TrimEnd('!')};
                    continue;
                }
                // Unmarked parts are optional: the empty alternative lets the product leave them
                // out.
                yield return new[] { trimmed, string.Empty };
            }
        }

        [NotNull]
        internal static IEnumerable<IEnumerable<string>> SplitOptions([NotNull] string opts)
        {
            var splitter = new[] {','};
            var parameters = opts.Split(splitter, StringSplitOptions.RemoveEmptyEntries);
            foreach (var p in parameters)
            {
                var splittedOption = SplitOption(p);
                var cartesians = CalculateProductCore(splittedOption).Select(v => v.ToArray());
                foreach (var strings in cartesians)
                {
                    // Empty strings are dropped from each combination. Example: "x|y!" gives parts
                    // ["x",""] and ["y"], so the combinations become ["x","y"] and ["y"]; a
                    // combination of only empties yields an empty set.
                    if (strings.All(string.IsNullOrEmpty)) yield return Enumerable.Empty<string>();
                    else yield return strings.Where(v => !string.IsNullOrEmpty(v));
                }
            }
        }

        [NotNull]
        public static PrintOption[] GetPrintOptions(this Form form)
        {
            // The result count is technologies × option sets × formats, so a technology without
            // formats contributes nothing even when it has options.
            return form.GetPrintTechnologies()
                .SelectMany(printTechnology => form.GetPrintTechnologyOptions(printTechnology), (printTechnology, options) => new {printTechnology, options})
                .SelectMany(a => form.GetPrintTechnologyFormats(a.printTechnology), (a, format) => new PrintOption
                    {
                        Format = format, 
                        Options = a.options, 
                        PrintTechnology = a.printTechnology, 
                        TemplatePath = form.GetTemplatePath(a.printTechnology), 
                        SizeLimitMb = form.GetPrintTechnologySizeLimit(a.printTechnology)
                    })
                .ToArray();
        }
    }
}
