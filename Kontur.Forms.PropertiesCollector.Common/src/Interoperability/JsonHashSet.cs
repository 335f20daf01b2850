using System.Collections.Generic;

namespace Kontur.Forms.PropertiesCollector.Common.Interoperability
{
    /// <summary>
    /// A JSON array of distinct values built by the rules; its text is its JSON.
    /// </summary>
    public class JsonHashSet : HashSet<object>
    {
        public void Add<T>(T value)
        {
            base.Add(value);
        }

        public void AddRange<T>(IEnumerable<T> values)
        {
            if (values == null)
                return;
            foreach (var value in values)
                base.Add(value);
        }

        public override string ToString() => JsonHelper.SerializeObject(this);
    }
}
