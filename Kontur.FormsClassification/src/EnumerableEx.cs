/*
 * Extension helpers that test a sequence's size without enumerating all of it.
 */
using System.Collections.Generic;
using System.Linq;

namespace Kontur.FormsClassification
{
    public static class EnumerableEx
    {
        public static bool IsEmpty<T>(this IEnumerable<T> sequence)
            => !sequence.Any();

        public static bool IsMultiple<T>(this IEnumerable<T> sequence)
        {
            if (sequence == null)
                throw new System.ArgumentNullException();
            var col = sequence as System.Collections.Generic.ICollection<T>;
            if (col != null)
                return col.Count > 1;
            // For a sequence that is not a collection, at most two elements are pulled, and the
            // enumerator is disposed even if MoveNext throws.
            var en = sequence.GetEnumerator();
            try
            {
                return en.MoveNext() && en.MoveNext();
            }
            finally
            {
                en.Dispose();
            }
        }
    }
}
