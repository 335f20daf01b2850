/*
 * Finds forms whose format properties fully match properties read from a file, optionally topped
 * up with external ones. Among all full matches it keeps only those with the most matched keys, so
 * a more specific form displaces a more general one.
 */
using System.Collections.Generic;
using System.Linq;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Resolver.FileReaders;
using Kontur.FormsClassification.Setup;
using Vostok.Logging.Abstractions;

namespace Kontur.FormsClassification
{
    internal class FormatPropertiesFormFinder : BaseFormFinder<Dictionary<string, string>>
    {
        public FormatPropertiesFormFinder(BaseFileReader<Dictionary<string, string>> fileReader, IClassificationSettings settings,
            ILog log, IDictionary<string, string> externalProperties = null)
            : base(fileReader, settings, log)
        {
            Init(externalProperties);

            // Counted after Init, so it includes any external properties that were added.
            PropertiesCount = Properties.Count;
        }

        public override int PropertiesCount { get; }

        private void Init(IDictionary<string, string> externalProperties)
        {
            // External properties can be really big, so add only existing properties,
            // not create new copy
            if (externalProperties == null)
                return;
            
            foreach (var pair in externalProperties)
                if (!Properties.ContainsKey(pair.Key))
                    Properties.Add(pair.Key, pair.Value);
        }

        public override IList<Form> FindAmongAllowed(Dictionary<int, Form> formsDict)
        {
            log.Info("Classification collected properties: properties.Count = '{0}'", Properties.Count);
            log.InfoIfVerbose(settings, "Classification collected properties: properties = '{0}'",
                string.Join(";", Properties.Select(x => x.Key + "=" + x.Value).ToArray()));

            // An empty property set yields no forms at all, before any form is tested.
            if (Properties.Count == 0)
                return new List<Form>();
            
            var resultFormsList = FindFormsIds(Properties, formsDict)
                .Select(gfv => formsDict[gfv]).ToList();

            return resultFormsList;
        }

        public static IList<int> FindFormsIds(Dictionary<string, string> properties, Dictionary<int, Form> formsDict)
        {
            var resultFormsList = new List<int>();
            var matchedPropertiesMaxCount = 0;

            foreach (var form in formsDict.Values)
            {
                var matchedPropertiesCount = form.GetMatchedPropertiesKeys(properties).Count();
                // Forms with fewer matched keys than the best full match so far are skipped
                // without a full check.
                if (matchedPropertiesMaxCount > matchedPropertiesCount)
                    continue;

                if (form.MatchWithAllFormatProperties(properties))
                {
                    // Example: for properties {type=x, ver=1}, form A {type=x} fully matches with
                    // count 1; form B {type=x, ver=1} then matches with count 2 and clears A.
                    // Equal counts keep both, in dictionary order.
                    if (matchedPropertiesMaxCount < matchedPropertiesCount)
                        resultFormsList.Clear();

                    resultFormsList.Add(form.Id);
                    matchedPropertiesMaxCount = matchedPropertiesCount;
                }
            }

            return resultFormsList;
        }
    }
}
