/*
 * Rewrites the AddForScenario attribute of every 'property' element into an explicit list of
 * scenarios. A '+name' entry declares a scenario that extends default. A '-name' entry declares
 * one but excludes it from this element while keeping default. A plain name defines a scenario on
 * its own, and a missing attribute means 'default'. Properties holding default then receive every
 * extending scenario they do not exclude.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Modifiers
{
    internal class ScenarioModifier : IModifier
    {
        public void Modify(XElement root, XElement resolver)
        {
            var defaultScenarios = new HashSet<string>();
            var enumeratedScenarios = new HashSet<string>();
            var propertyElements = root.Descendants().Where(x => x.Name.LocalName == "property").ToList();
            var addForScenarioRawByElement = new Dictionary<XElement, HashSet<string>>();
            foreach (var el in propertyElements)
            {
                addForScenarioRawByElement.Add(el, new HashSet<string>());
                var scenarios = (el.Attribute("AddForScenario")?.Value ?? "default").Split('|').ToList();
                foreach (var scenario in scenarios)
                {
                    if (scenario.StartsWith("-"))
                    {
                        var value = scenario.Substring(1);
                        defaultScenarios.Add(value);
                        addForScenarioRawByElement[el].Add(scenario);
                        addForScenarioRawByElement[el].Add("default");
                    }
                    else if (scenario.StartsWith("+"))
                    {
                        var value = scenario.Substring(1);
                        defaultScenarios.Add(value);
                        addForScenarioRawByElement[el].Add(value);
                    }
                    else
                    {
                        enumeratedScenarios.Add(scenario);
                        addForScenarioRawByElement[el].Add(scenario);
                    }
                }
            }

            // A name written plainly on one property and with '+' or '-' on another throws, and
            // the message lists every such name.
            var conflictScenarios = enumeratedScenarios.Where(x => defaultScenarios.Contains(x)).ToArray();
            if (conflictScenarios.Any())
                throw new System.InvalidOperationException(
                    $"Сценарий должен либо расширять default, либо определяться отдельно. Проблемные сценарии: {string.Join(", ", conflictScenarios.Select(x => $"'{x}'"))}.");

            // For example, properties A='+s1', B unset and C='-s1' give defaultScenarios {s1}. A
            // becomes 's1', B gets 'default' and 's1', and C gets only 'default'. The order of the
            // joined names follows HashSet enumeration.
            foreach (var pair in addForScenarioRawByElement)
            {
                var el = pair.Key;
                var scenarios = pair.Value;
                if (scenarios.Contains("default"))
                    scenarios.UnionWith(defaultScenarios.Where(x => !scenarios.Contains($"-{x}")));
                var value = string.Join("|", scenarios.Where(x => !x.StartsWith("-")));
                el.SetAttributeValue("AddForScenario", value);
            }
        }

        /// <summary>
        /// Applies only to the document root, the one element without a parent.
        /// </summary>
        public bool IsSuitable(XElement element) => element.Parent == null;
    }
}
