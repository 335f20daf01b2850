/*
 * Records, for each path prefix, the names of the force-calculate method and the end-cooldown
 * method. The two names are kept together as one tuple, so looking up a prefix returns both or
 * neither.
 */
using System.Collections.Generic;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Dto
{
    internal class MegaCooldownFunctionsContainer
    {
        private readonly Dictionary<string, (string forceMethodName, string endCooldownMethodName)> pathPrefixToCooldownFunctionName;

        public MegaCooldownFunctionsContainer()
        {
            pathPrefixToCooldownFunctionName = new Dictionary<string, (string forceMethodName, string endCooldownMethodName)>();
        }

        /// <summary>
        /// An unknown prefix yields null instead of throwing. A null prefix still throws, because
        /// Dictionary rejects null keys.
        /// </summary>
        public string GetForceMethodName(string prefix) =>
            ContainsPrefix(prefix) ? pathPrefixToCooldownFunctionName[prefix].forceMethodName : null;

        public string GetEndCooldownMethodName(string prefix) =>
            ContainsPrefix(prefix) ? pathPrefixToCooldownFunctionName[prefix].endCooldownMethodName : null;

        public void AddMethods(string prefix, string forceMethodName, string endCooldownMethodName)
        {
            // Assigning through the indexer replaces the pair for a prefix that was already added,
            // instead of throwing as Add would.
            pathPrefixToCooldownFunctionName[prefix] = (forceMethodName, endCooldownMethodName);
        }

        private bool ContainsPrefix(string prefix) => pathPrefixToCooldownFunctionName.ContainsKey(prefix);
    }
}
