/*
 * Gives each entity type one alias for the whole query. A type's first request creates a new
 * "t"-prefixed alias, and later requests return that same alias.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    internal class TypesCollection
    {
        public ICollection GetTypes()
        {
            // Returns the live key collection, so types added later appear in it.
            return typeAliasesDictionary.Keys;
        }

        public string GetTypeAlias(Type type)
        {
            if(typeAliasesDictionary.ContainsKey(type))
            {
                return typeAliasesDictionary[type];
            }
            var alias = idGen.Generate();
            typeAliasesDictionary.Add(type, alias);
            return alias;
        }

        public void SetAlias(Type type, string alias)
        {
            // Adds or overwrites an alias directly, without using the generator; an overwrite
            // changes what later GetTypeAlias calls return.
            typeAliasesDictionary[type] = alias;
        }

        private readonly IdGen idGen = new IdGen("t");
        private readonly Dictionary<Type, string> typeAliasesDictionary = new Dictionary<Type, string>();
    }
}
