/*
 * Fetches rows for a list of ids in batches. The base GroupProcessor is given the id count and
 * batch size, 500 by default. The overrides expose ids by index and append the rows that the
 * select delegate returns for each batch to AllItems, in order.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public class ItemsRetriever : GroupProcessor<Guid>
    {
        public ItemsRetriever(IList<Guid> ids, Func<IList<Guid>, IList<object[]>> select, uint itemsPerGroup = ItemsPerGroup)
            : base(ids.Count, itemsPerGroup)
        {
            this.select = select;
            this.ids = ids;
        }

        public IEnumerable<object[]> AllItems
        {
            // Returns the live list, so it grows as batches are processed.
            get { return allItems; }
        }

        protected override Guid GetItem(int index)
        {
            return ids[index];
        }

        protected override void ProcessGroup(List<Guid> idsCurrent)
        {
            allItems.AddRange(select(idsCurrent));
        }

        public const int ItemsPerGroup = 500;

        private readonly Func<IList<Guid>, IList<object[]>> select;
        private readonly IList<Guid> ids;
        private readonly List<object[]> allItems = new List<object[]>();
    }
}
