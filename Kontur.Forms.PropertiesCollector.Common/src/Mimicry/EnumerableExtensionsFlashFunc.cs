/*
 * Maps each source element through a FlashFunc selector lazily, only as the result is enumerated.
 */
using System.Collections.Generic;

namespace Kontur.Forms.PropertiesCollector.Common.Mimicry
{
    public static class EnumerableExtensionsFlashFunc
    {
        public static IEnumerable<TResult> Select<T, TResult>(IEnumerable<T> source, FlashFunc<T, TResult> selector)
        {
            foreach (var item in source)
                yield return selector(item);
        }
    }
}
