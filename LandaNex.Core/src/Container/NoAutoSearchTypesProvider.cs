/*
 * Exposes a fixed, read-only list of two types, object and IComparer of IDocument. The list is
 * built on the first read of Types and then cached in a static field for later reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Container
{
    public static class NoAutoSearchTypesProvider
    {
        public static IEnumerable<Type> Types
        {
            get { return types ?? (types = Create()); }
        }

        private static ICollection<Type> Create()
        {
            return new ReadOnlyCollection<Type>(new[]
                {
                    typeof(object),
                    typeof(IComparer<Data.IDocument>)
                });
        }

        private static ICollection<Type> types;
    }
}
