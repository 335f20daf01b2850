/*
 * Gives each bound value a fresh generated alias and remembers the value under that alias, so
 * rendered SQL can refer to it and the query can be bound later.
 */
using System.Collections;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    internal class ParametersCollection
    {
        public string GetParameterAlias(object value)
        {
            // Each call creates a new alias, even when the same value is passed again.
            var alias = idGen.Generate();
            aliasesDictionary.Add(alias, value);
            return alias;
        }

        public ICollection GetParameterAliases()
        {
            return aliasesDictionary.Keys;
        }

        public object GetParameterValue(string alias)
        {
            if(!aliasesDictionary.ContainsKey(alias))
            {
                // An unknown alias and a stored null value both come back as null.
                return null;
            }
            return aliasesDictionary[alias];
        }

        private readonly IdGen idGen = new IdGen("p");
        private readonly Dictionary<string, object> aliasesDictionary = new Dictionary<string, object>();
    }
}
