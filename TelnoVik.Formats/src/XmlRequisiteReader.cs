/*
 * Requisite reader that never stops early, so a full read parses the whole XML document.
 */
using System.Xml;

namespace TelnoVik.Formats
{
    internal class XmlRequisiteReader : XmlRequisiteReaderBase
    {
        public XmlRequisiteReader(XmlReader xmlReader)
            : base(xmlReader)
        {
        }

        public XmlRequisiteReader(XmlReader xmlReader, int maxParentTagsInPath)
            : base(xmlReader, maxParentTagsInPath)
        {
        }

        protected override bool StopRead()
        {
            return false;
        }
    }
}
