/*
 * Runs a compiled tree over one or several documents. Each reader is read through in turn into the
 * same context, and then Complete ends the root and returns every property gathered across them.
 */
using System.Collections.Generic;
using System.Xml;

namespace Kontur.Forms.PropertiesCollector.Common
{
    public static class TreeNodeExtensions
    {
        public static IEnumerable<IProperty> CollectPropertiesFrom(this ITreeNode treeNode, XmlReader reader)
        {
            return treeNode.CollectPropertiesFrom(new[] { reader });
        }

        /// <summary>
        /// The documents are read in the given order into one context.
        /// </summary>
        public static IEnumerable<IProperty> CollectPropertiesFrom(this ITreeNode treeNode, IEnumerable<XmlReader> readers)
        {
            foreach (var reader in readers)
                treeNode.Read(reader);
            return treeNode.Complete();
        }
    }
}
