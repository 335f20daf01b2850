/*
 * Compares two collections item by item in enumeration order, using object.Equals for each pair.
 */
using System.Collections;
using Copypasted.JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Cryptography.Utilities
{
    internal static class CollectionUtils
    {
        public static bool Equals([NotNull] ICollection collection1, [NotNull] ICollection collection2)
        {
            // Different counts return false at once. With equal counts both enumerators end
            // together, so [1,2] against [1,3] fails on the second item.
            if(collection1.Count != collection2.Count) return false;
            var enumerator1 = collection1.GetEnumerator();
            var enumerator2 = collection2.GetEnumerator();
            while(enumerator1.MoveNext() && enumerator2.MoveNext())
            {
                if(!Equals(enumerator1.Current, enumerator2.Current))
                    return false;
            }
            return true;
        }
    }
}
