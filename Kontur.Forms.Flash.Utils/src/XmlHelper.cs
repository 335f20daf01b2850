/*
 * Splits an XML qualified name at its last colon, so "a:b:c" gives ("a:b", "c"), and a name with
 * no colon gives an empty prefix.
 */
using System;

namespace Kontur.Forms.Flash.Utils
{
    public static class XmlHelper
    {
        public static (string Prefix, string LocalName) SplitName(string prefixedOrLocalName)
        {
            var splitterPosition = prefixedOrLocalName.LastIndexOf(':');
            return splitterPosition < 0
                ? ("", prefixedOrLocalName)
                : (prefixedOrLocalName.Substring(0, splitterPosition),
                   prefixedOrLocalName.Substring(splitterPosition + 1));
        }
    }
}
