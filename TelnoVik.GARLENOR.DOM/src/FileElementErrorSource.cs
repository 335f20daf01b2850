/*
 * An error source described only by text. It adds no behavior of its own and forwards text or an
 * XML element to StringErrorSource.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
    public class FileElementErrorSource : StringErrorSource
    {
        public FileElementErrorSource(string description)
            : base(description)
        {
        }

        public FileElementErrorSource(XmlElement errorSourceElement)
            : base(errorSourceElement)
        {
        }
    }
}
