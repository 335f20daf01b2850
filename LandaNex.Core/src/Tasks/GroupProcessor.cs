/*
 * Splits count indexed items into batches. Process asks the subclass for each item by index and
 * passes batches of up to itemsPerGroup items (500 by default) to ProcessGroup.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    using System.Collections.Generic;

    public abstract class GroupProcessor<TItem>
    {
        protected GroupProcessor(int count)
            : this(count, DefaultItemsPerGroup)
        {
        }

        protected GroupProcessor(int count, uint itemsPerGroup)
        {
            this.count = count;
            this.itemsPerGroup = itemsPerGroup;
        }

        public void Process()
        {
            var result = new List<TItem>();
            for(var i = 0; i < this.count; i++)
            {
                // A batch is flushed only when it is already full before the next item is added.
                // With count 1001 and a limit of 500, the groups are 500, 500 and 1.
                if(result.Count >= this.itemsPerGroup)
                {
                    this.ProcessGroup(result);
                    result.Clear();
                }
                result.Add(this.GetItem(i));
            }
            // This last call happens even with an empty list when count is zero or less. The same
            // list instance is cleared and reused, so ProcessGroup must not keep a reference to
            // it.
            this.ProcessGroup(result);
        }

        protected abstract TItem GetItem(int index);

        protected abstract void ProcessGroup(List<TItem> items);

        private readonly int count;
        private readonly uint itemsPerGroup;

        private const uint DefaultItemsPerGroup = 500;
    }
}
