/*
 * A named list of items that can inherit the items of other named sets listed in a comma-separated
 * "extends" value. Items are merged by Equals: a matching item takes on the extension item through
 * Equalize, otherwise a new T is added and then equalized. Normalize builds the list from the
 * parents in listed order and then applies the set's own items last. It can only succeed after
 * every parent is normalized.
 */
namespace Kontur.FormsClassification.FormatsProperties
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    public class ExtendableSet<T> where T : IEquatable<T>, ICloneable, IInitableFromXml, IEqualizeable<T>, new()
    {
        public ExtendableSet(XmlElement element)
            : this(element.GetAttribute("name"), element.GetAttribute("extends"), ExtractChildren(element))
        { }

        public ExtendableSet(string name, string extends = null, List<T> items = null)
        {
            Name = name;
            // The XML constructor passes GetAttribute, which returns an empty string when the
            // attribute is absent, so a missing attribute means no parents rather than this
            // exception.
            if (extends == null) throw new ArgumentNullException("extends");
            // Blank and padded entries are removed, e.g. "a, ,b " gives ["a", "b"].
            Extends = new List<string>(extends.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                .FindAll(n => !string.IsNullOrEmpty(n.Trim()))
                .ConvertAll(n => n.Trim());
            // Items given here are merged as well, so duplicates in the input collapse into one
            // item.
            if (items != null)
                ExtendBy(items);
        }

        public string Name { get; private set; }

        public List<string> Extends { get; private set; }

        public bool IsNormalized { get; private set; }

        private List<T> items = new List<T>();
        public List<T> GetClonedItems()
        {
            return GetClonedItems(items);
        }

        private static List<T> GetClonedItems(List<T> sourceItems)
        {
            return sourceItems.ConvertAll(item => (T) item.Clone());
        }

        /// <summary>
        /// Returns the live list, so changes to it affect this set; GetClonedItems gives
        /// independent copies.
        /// </summary>
        public List<T> GetItems()
        {
            return items;
        }

        /// <summary>
        /// If any parent is missing or not yet normalized, returns false and changes nothing, so it
        /// can be called again once the parents are ready.
        /// </summary>
        public bool Normalize(SetOfExtendableSets<T> sets)
        {
            if (IsNormalized) return true;
            if (!Extends.TrueForAll(n => sets[n] != null && sets[n].IsNormalized))
                return false;

            var extendedItems = new List<T>();
            Extends.ForEach(n => Extend(extendedItems, sets[n].GetItems()));

            items = Extend(extendedItems, items);
            return IsNormalized = true;
        }

        private void ExtendBy(List<T> extensionItems)
        {
            Extend(items, extensionItems);
        }

        private static List<T> Extend(List<T> sourceItems, List<T> extensionItems)
        {
            foreach (var extensionItem in extensionItems)
            {
                var sourceItem = sourceItems.Find(i => i.Equals(extensionItem));
                if (sourceItem == null)
                {
                    sourceItem = new T();
                    sourceItems.Add(sourceItem);
                }
                sourceItem.Equalize(extensionItem);
            }
            return sourceItems;
        }

        /// <summary>
        /// Each child element becomes a new T initialised from that element, in document order.
        /// </summary>
        private static List<T> ExtractChildren(XmlElement element)
        {
            var items = new List<T>();
            foreach (XmlElement child in (element).SelectNodes("*") ?? throw new Exception("Invalid XML"))
            {
                var item = new T();
                item.Init(child);
                items.Add(item);
            }
            return items;
        }

    }
}
