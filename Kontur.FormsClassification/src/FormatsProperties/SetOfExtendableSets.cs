namespace Kontur.FormsClassification.FormatsProperties
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;

    /// <summary>
    /// The named extendable sets of one XML section; after construction every set holds the items
    /// of the sets it extends.
    /// </summary>
    public class SetOfExtendableSets<T> where T : IEquatable<T>, ICloneable, IInitableFromXml, IEqualizeable<T>, new()
    {
        private readonly Dictionary<string, ExtendableSet<T>> sets = new Dictionary<string, ExtendableSet<T>>();

        public SetOfExtendableSets(XmlElement element)
            : this(element == null
                ? new List<ExtendableSet<T>>()
                : (element.SelectNodes("*") ?? throw new Exception("Invalid XML")).Cast<XmlElement>().Select(e => new ExtendableSet<T>(e)).ToList())
        {
        }

        public SetOfExtendableSets(List<ExtendableSet<T>> sets)
        {
            foreach (var set in sets)
                this.sets[set.Name] = set;
            // Sets are normalized in rounds until every parent is settled; a round without progress
            // means a missing parent or a cycle.
            var pending = sets.ToList();
            while (pending.Count > 0)
            {
                var left = pending.Where(s => !s.Normalize(this)).ToList();
                if (left.Count == pending.Count)
                    throw new InvalidOperationException("Not able to normalize sets: " + string.Join(", ", left.Select(s => s.Name).ToArray()));
                pending = left;
            }
        }

        /// <summary>
        /// Null for an unknown name.
        /// </summary>
        public ExtendableSet<T> this[string name]
        {
            get { return name != null && sets.TryGetValue(name, out var set) ? set : null; }
        }

        /// <summary>
        /// The items of the named set, or null for an unknown name.
        /// </summary>
        public List<T> GetSetItems(string name)
        {
            return this[name]?.GetItems();
        }
    }
}
