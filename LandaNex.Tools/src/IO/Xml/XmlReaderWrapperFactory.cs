/*
 * Turns either a byte array or an IData source into an IXmlReaderWrapper that reads it as XML text
 * in the given encoding; both paths end in the same wrapper constructor.
 */
using System;
using System.Text;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.IO.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Tools.IO.Xml
{
    /// <summary>
    /// Checks both arguments for null before building a wrapper over raw bytes or an IData source.
    /// </summary>
    public class XmlReaderWrapperFactory : IXmlReaderWrapperFactory
    {
        public IXmlReaderWrapper Create(byte[] data, Encoding encoding)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (encoding == null)
                throw new ArgumentNullException(nameof(encoding));

            // The MemoryStream belongs to the wrapper, so disposing the wrapper releases it.
            return new XmlReaderWrapper(new System.IO.MemoryStream(data), encoding);
        }

        public IXmlReaderWrapper Create(IData data, Encoding encoding)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (encoding == null)
                throw new ArgumentNullException(nameof(encoding));

            // The stream from GetStream passes to the wrapper, which disposes it along with
            // itself.
            return new XmlReaderWrapper(data.GetStream(), encoding);
        }
    }
}
