/*
 * An ordered list of bindings parsed from child elements. It resolves, for a gfv and attributes,
 * the effective value of each property name found in any binding, and caches the result per gfv.
 * For each name the value comes from the last matching binding, in document order, that has a
 * non-empty value.
 */
namespace Kontur.FormsClassification.FormatsProperties
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;

    public class FormatBindingsSet
    {
        private readonly List<FormatBinding> bindings;
        private readonly List<string> names;

        public FormatBindingsSet(XmlElement element)
            : this(ExtractChilds(element))
        { }

        private FormatBindingsSet(List<FormatBinding> bindings = null)
        {
            this.bindings = bindings;
            // Names are computed once, in first-seen order, with duplicates removed.
            names = this.bindings?.SelectMany(b => b.Properties.Keys).Distinct(StringComparer.InvariantCulture).ToList() ?? new List<string>();
        }

        /// <summary>
        /// The cache key is gfv alone: a later call with the same gfv returns the first result
        /// whatever the attributes are, until ClearCache replaces the dictionary.
        /// </summary>
        private Dictionary<int, FormatBindingResult> cachedBindings = new Dictionary<int, FormatBindingResult>();

        internal void ClearCache()
        {
            cachedBindings = new Dictionary<int, FormatBindingResult>();
        }

        public FormatBindingResult ResolveBinding(int gfv, Attributes attributes)
        {
            // Reads the field once, so a ClearCache during this call affects only later calls.
            var cachedBindingsInternal = cachedBindings;
            if (cachedBindingsInternal.ContainsKey(gfv)) return cachedBindingsInternal[gfv];
            // Null is cached too, so later calls with attributes for this gfv still return null
            // until the cache is cleared.
            if (attributes == null)
            {
                cachedBindingsInternal[gfv] = null;
                return null;
            }

            var properties = new Dictionary<string, string>();
            // Reversing makes FirstOrDefault find the last match, e.g. if bindings A then B both
            // set "x", B's value wins.
            var applicableBindings =
                bindings
                    .Where(binding => binding.Match(attributes, gfv))
                    .Reverse()
                    .ToList();
            foreach (var bindingName in names)
            {
                var matchingBinding =
                    applicableBindings.FirstOrDefault(binding =>
                        binding.Properties.ContainsKey(bindingName) && !string.IsNullOrEmpty(binding.Properties[bindingName]));
                // Names with no non-empty value in any matching binding are left out of the
                // result.
                if (matchingBinding == null) continue;
                var propertyValue = matchingBinding.Properties[bindingName];
                properties.Add(bindingName, propertyValue);
            }

            var bindingResult = new FormatBindingResult(properties);
            cachedBindingsInternal[gfv] = bindingResult;
            return bindingResult;
        }

        private static List<FormatBinding> ExtractChilds(XmlElement element)
        {
            return (element.SelectNodes("*") ?? throw new Exception("Invalid XML"))
                .Cast<XmlElement>()
                .Select(FormatBinding.Create)
                .ToList();
        }
    }
}
