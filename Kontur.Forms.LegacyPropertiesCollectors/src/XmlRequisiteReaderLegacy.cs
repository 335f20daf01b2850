/*
 * Answers requisite lookups against an XML document by streaming it through an XmlReader only as
 * far as each lookup needs. While reading, it tracks the chain of open element names and caches
 * each text and attribute value under several keys, so later lookups of values already passed are
 * served from memory. It can also collect values by full root-to-node path for names given at
 * construction, and an optional filter can drop individual values. Read stops for good at the
 * first element whose full path is one of the stop paths returned for gfv.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;
using Kontur.FormsClassification.Trash;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools
{
    public class XmlRequisiteReaderLegacy
    {
        /// <summary>
        /// Return false to keep a value out of the caches. For attributes the type is Attribute and
        /// the name is the attribute name; for text the type is Element and the name is the
        /// enclosing element's name.
        /// </summary>
        public delegate bool FilterFunc(XmlNodeType currentNodeType, string localName, string value, LinkedList<string> currentPath);

        private readonly XmlReader xmlReader;
        /// <summary>
        /// Names of the currently open elements from the root down. A name is pushed at each start
        /// tag and popped at its end tag, or right away for an empty element.
        /// </summary>
        private readonly
            LinkedList<string> pathList = new LinkedList<string>();
        /// <summary>
        /// Keys are case-sensitive and include bare names, "parent/child", "element@attr" and
        /// "parent/element@attr". A "parent/child" key is set to "exists" when the child opens.
        /// </summary>
        private readonly NameValueCollection requisiteCache = new NameValueCollection(StringComparer.InvariantCulture);

        /// <summary>
        /// Inverse of the constructor's name-to-path map: each full path maps to every name that
        /// asked for it.
        /// </summary>
        private readonly Dictionary<string, HashSet<string>> absolutePaths;
        private readonly NameValueCollection absoluteRequisitesCache = new NameValueCollection();
        private readonly FilterFunc filterPassed;

        private readonly int absoluteRequisitesCount;

        private readonly IClassificationTrash classificationTrash;
        private readonly string[] stoppedPaths;

        /// <summary>
        /// Once set, Read stops reading and returns only values already cached.
        /// </summary>
        private bool stop;


        /// <summary>
        /// Chains to the other constructor without absolute requisites, so a filter and absolute
        /// paths are never active together.
        /// </summary>
        public XmlRequisiteReaderLegacy(XmlReader xmlReader, FilterFunc canAddCheck, IClassificationTrash classificationTrash, int gfv) :
            this(xmlReader, classificationTrash, gfv)
        {
            filterPassed = canAddCheck;
        }

        public XmlRequisiteReaderLegacy(XmlReader xmlReader, IClassificationTrash classificationTrash, int gfv, Dictionary<string, string> absoluteRequisites = null)
        {
            this.classificationTrash = classificationTrash;
            this.xmlReader = xmlReader;

            stoppedPaths = GetStoppedPaths(gfv);
            absolutePaths = absoluteRequisites == null ? null : BuildAbsolutePaths(absoluteRequisites);
            absoluteRequisitesCount = absoluteRequisites?.Count ?? 0;
        }

        /// <summary>
        /// For example, {n1:"A/B@x", n2:"A/B@x"} becomes {"A/B@x": {n1, n2}}.
        /// </summary>
        private static Dictionary<string, HashSet<string>> BuildAbsolutePaths(Dictionary<string, string> absoluteRequisites)
        {
            var dict = new Dictionary<string, HashSet<string>>();
            foreach (var kv in absoluteRequisites)
            {
                var name = kv.Key;
                var path = kv.Value;

                HashSet<string> names;
                if (!dict.TryGetValue(path, out names))
                    dict.Add(path, names = new HashSet<string>());

                names.Add(name);
            }
            return dict;
        }

        /// <summary>
        /// Tries the names in order and stops at the first non-null value, so later names are never
        /// read. Each miss may still advance the stream. A null array gives null.
        /// </summary>
        public string ReadFirstAvailable(params string[] names)
        {
            return names?.Select(Read).FirstOrDefault(v => v != null);
        }

        public NameValueCollection ReadAbsoluteRequisites()
        {
            // This condition does not check the stop flag, so reading goes on until every
            // requested name has a value or the input ends.
            ReadWhile(() => absoluteRequisitesCache.Count < absoluteRequisitesCount);
            return absoluteRequisitesCache;
        }

        public string Read(string name)
        {
            if (name == null) return null;
            // Reads on until the name is cached, a stop path is reached or the input ends.
            ReadWhile(() => requisiteCache[name] == null && !stop);
            return requisiteCache[name];
        }

        private void ReadWhile(Func<bool> condition)
        {
            while (condition() && xmlReader.Read())
            {
                switch (xmlReader.NodeType)
                {
                    case XmlNodeType.Element:
                        pathList.AddLast(xmlReader.Name);

                        // Checked against the full path before anything from this element is
                        // cached.
                        if (StopRead())
                        {
                            stop = true;
                            break;
                        }

                        // Marks the parent/child pair as present. A later text node under it
                        // replaces "exists" with the text.
                        if (pathList.Last.Previous != null)
                            Add(pathList.Last.Previous.Value + "/" + pathList.Last.Value, "exists");

                        var absolutePath = (string)null;
                        if (absolutePaths != null && absolutePaths.Count > 0)
                            absolutePath = string.Join("/", pathList.ToArray());

                        while (xmlReader.MoveToNextAttribute())
                        {
                            var localName = xmlReader.Name;
                            var value = xmlReader.Value;
                            if (filterPassed != null && !filterPassed(XmlNodeType.Attribute, localName, value, pathList))
                                continue;

                            // Add keeps the first value, so the same attribute name met later
                            // elsewhere does not overwrite it.
                            Add(localName, value);
                            var path = pathList.Last.Value + "@" + localName;
                            Add(path, value);

                            if (pathList.Last.Previous != null)
                            {
                                path = pathList.Last.Previous.Value + "/" + pathList.Last.Value + "@" + localName;
                                Add(path, value);
                            }

                            if (absolutePaths != null && absolutePaths.Count > 0)
                            {
                                var fullPath = absolutePath + "@" + localName;
                                HashSet<string> names;
                                if (absolutePaths.TryGetValue(fullPath, out names))
                                    AddAbsolute(names, value);
                            }
                        }
                        // Returns to the element node, because IsEmptyElement reads false on an
                        // attribute. An empty element gets no EndElement node, so it is popped
                        // here.
                        xmlReader.MoveToElement();

                        if (xmlReader.IsEmptyElement)
                            pathList.RemoveLast();
                        break;

                    // Only Text nodes are captured; CDATA, whitespace and comment nodes match no
                    // case.
                    case XmlNodeType.Text:
                        var txtValue = xmlReader.Value;
                        var name = pathList.Last.Value;
                        if (filterPassed != null && !filterPassed(XmlNodeType.Element, name, txtValue, pathList))
                        {
                            break;
                        }

                        Add(name, txtValue);
                        if (pathList.Last.Previous != null)
                        {
                            var path = pathList.Last.Previous.Value + "/" + name;
                            // Replacing lets the text override the "exists" marker and lets later
                            // text for the same pair win, while the bare name keeps its first
                            // value.
                            Add(path, txtValue, replaceIfExist: true);
                        }

                        if (absolutePaths != null && absolutePaths.Count > 0)
                        {
                            var fullPath = string.Join("/", pathList.ToArray());
                            HashSet<string> names;
                            if (absolutePaths.TryGetValue(fullPath, out names))
                                AddAbsolute(names, txtValue);
                        }
                        break;

                    case XmlNodeType.EndElement:
                        pathList.RemoveLast();
                        break;
                }
            }
        }

        /// <summary>
        /// The null check matters because NameValueCollection.Add on an existing key would append a
        /// comma-joined second value.
        /// </summary>
        private void Add(string name, string value, bool replaceIfExist = false)
        {
            if (requisiteCache[name] == null)
                requisiteCache.Add(name, value);
            else if (replaceIfExist)
                requisiteCache[name] = value;
        }

        /// <summary>
        /// Each name keeps the first value seen at its path, and later matches are ignored.
        /// </summary>
        private void AddAbsolute(HashSet<string> names, string value)
        {
            foreach (var name in names)
                if (absoluteRequisitesCache[name] == null)
                    absoluteRequisitesCache.Add(name, value);
        }

        /// <summary>
        /// Requires an exact match of the full "/"-joined path, so a stop path "A/B" does not match
        /// the element at "A/B/C".
        /// </summary>
        private bool StopRead()
        {
            var path = string.Join("/", pathList.ToArray());
            return stoppedPaths.Any(p => p == path);
        }

        private string[] GetStoppedPaths(int gfv)
        {
            return classificationTrash.GetStoppedPathsForPropertiesReader(gfv);
        }
    }
}
