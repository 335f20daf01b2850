using System;
using System.Collections.Generic;
using System.Linq;

namespace Kontur.FormsClassification.Core.Tools
{
    /// <summary>
    /// Extensions: IEnumerable TimeBlock
    /// </summary>
    public static class TimeBlockManagerExtensions
    {
        /// <summary>
        /// Get in past timeBlocks
        /// </summary>
        public static IEnumerable<T> GetFromPast<T>(this IEnumerable<T> timeBlocks, DateTime from) where T : ITimeBlock
        {
            // Inclusive: a block dated exactly at the given moment counts as past.
            return timeBlocks.Where(i => i.From <= from);
        }

        /// <summary>
        /// Get in future timeBlocks
        /// </summary>
        public static IEnumerable<T> GetFromFuture<T>(this IEnumerable<T> timeBlocks, DateTime from) where T : ITimeBlock
        {
            // Strictly later, so GetFromPast and GetFromFuture split any set with no overlap.
            return timeBlocks.Where(i => i.From > from);
        }

        /// <summary>
        /// Order by DateTime Descending
        /// </summary>
        /// <typeparam name="T"><see cref="ITimeBlock"/></typeparam>
        public static IOrderedEnumerable<T> OrderByDateTimeDescending<T>(this IEnumerable<T> timeBlocks) where T : ITimeBlock
        {
            // Newest first; the sort is stable, so blocks with equal dates keep their input order.
            return timeBlocks.OrderByDescending(i => i.From);
        }
    }
}
