/*
 * Picks the forms whose text-content rules all match the lines collected from the file. Each form
 * may carry a JSON rule set in its resolving:txtContentFormFinderRules property. A form qualifies
 * when every rule's Text is a prefix of at least one collected line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Resolver.FileReaders;
using Kontur.FormsClassification.Setup;
using Newtonsoft.Json;
using Vostok.Logging.Abstractions;

namespace Kontur.FormsClassification
{
    internal class TxtContentFormFinder : BaseFormFinder<IList<string>>
    {
        public TxtContentFormFinder(BaseFileReader<IList<string>> fileReader, IClassificationSettings settings, ILog log)
            : base(fileReader, settings, log)
        {
            // Captured once at construction, so later changes to Properties do not change it.
            PropertiesCount = Properties.Count;
        }

        public override int PropertiesCount { get; }

        public override IList<Form> FindAmongAllowed(Dictionary<int, Form> formsDict)
        {
            log.Info("Classification collected properties: properties.Count = '{0}'", Properties.Count);
            log.InfoIfVerbose(settings, $"Classification collected properties: Count lines for use finder - {PropertiesCount}");
            var result = new List<Form>();
            foreach (var form in formsDict.Values)
            {
                var rulesJson = form.Properties["resolving:txtContentFormFinderRules"];
                if (string.IsNullOrEmpty(rulesJson))
                    continue;

                // Any failure, such as invalid or null-producing JSON, a null rule array or a null
                // Text, skips just this form and the search goes on.
                try
                {
                    var rules = JsonConvert.DeserializeObject<TxtContentFormFinderRules>(rulesJson)
                                ?? throw new Exception("Invalid rules json: " + rulesJson);
                    // Rules are removed as they match, so each rule counts once, and one line may
                    // clear several rules: rules "A" and "AB" are both cleared by the line "ABC".
                    var remaining = new List<TxtContentFormFinderRules.TxtFinderRuleProperty>(rules.Properties);
                    // An empty rule set never selects a form.
                    if (!remaining.Any())
                        continue;

                    foreach (var line in Properties)
                    {
                        var matched = remaining.Where(prop => line.StartsWith(prop.Text)).ToList();
                        foreach (var prop in matched)
                            remaining.Remove(prop);

                        if (!remaining.Any())
                        {
                            result.Add(form);
                            break;
                        }
                    }
                }
                catch
                {
                }
            }
            return result;
        }
    }

    [Serializable]
    class TxtContentFormFinderRules
    {
        [Serializable]
        internal class TxtFinderRuleProperty
        {
            public string Text { get; set; }
        }
        public TxtFinderRuleProperty[] Properties { get; set; }
    }
}
