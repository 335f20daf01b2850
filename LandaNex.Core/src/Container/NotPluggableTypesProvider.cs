/*
 * Lazily builds a read-only map from the session container interface to its two implementation
 * types, then returns that same map on later reads.
 */
using System;
using System.Collections.Generic;

using NHibernate.Util;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;

namespace TelnoVik.GARLENOR.LandaNex.Core.Container
{
    public static class NotPluggableTypesProvider
    {
        public static IDictionary<Type, Type[]> InterfaceToImplementationsMap
        {
            // Create runs only while the field is still null; after the first read, the cached map
            // is returned.
            get { return interfaceToImplementationsMap ?? (interfaceToImplementationsMap = Create()); }
        }

        private static IDictionary<Type, Type[]> Create()
        {
            var map = new Dictionary<Type, Type[]>
                {
                    {
                        typeof(ISessionContainer), new[]
                            {
                                typeof(SessionContainer), typeof(SessionCommitedContainer)
                            }
                    }
                };

            // The dictionary is wrapped in NHibernate's UnmodifiableDictionary, so callers cannot
            // add or replace entries.
            return new UnmodifiableDictionary<Type, Type[]>(map);
        }

        private static IDictionary<Type, Type[]> interfaceToImplementationsMap;
    }
}
