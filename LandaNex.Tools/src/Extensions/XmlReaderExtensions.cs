/*
 * Advances an XmlReader to the next start element, optionally only to one whose name is among
 * those given.
 */
using System.Linq;
using System.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Extensions
{
    public static class XmlReaderExtensions
    {
        public static bool MoveToNextElement(this XmlReader reader, params string[] names)
        {
            while(!reader.EOF)
            {
                // A reader already on a matching element returns true without moving, so callers
                // must Read past it before calling again. Names are compared with reader.Name,
                // which includes any prefix.
                if(reader.NodeType == XmlNodeType.Element)
                {
                    if(names == null || names.Length == 0)
                        return true;
                    if(names.Contains(reader.Name))
                        return true;
                }
                reader.Read();
            }
            return false;
        }
    }
}
