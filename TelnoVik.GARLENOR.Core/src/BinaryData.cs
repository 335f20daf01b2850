using System;
using System.IO;
using System.Text;
using System.Xml;

namespace TelnoVik.GARLENOR.Core
{
    /// <summary>
    /// Bytes in memory that can be written and read as a stream and converted to text, base64 and XML.
    /// String members take a code page number.
    /// </summary>
    public class BinaryData : MemoryStream
    {
        public BinaryData()
        {
        }

        /// <summary>
        /// Copies the bytes; the data stays growable and is positioned at its start.
        /// </summary>
        public BinaryData([NotNull] byte[] data)
        {
            Write(data, 0, data.Length);
            Position = 0;
        }

        public new int Length
        {
            get { return (int)base.Length; }
        }

        /// <summary>
        /// A copy of exactly Length bytes, unlike MemoryStream's buffer which may be longer.
        /// </summary>
        [NotNull]
        public byte[] Data
        {
            get { return ToArray(); }
        }

        [NotNull]
        public new byte[] GetBuffer()
        {
            return ToArray();
        }

        /// <summary>
        /// Reads count bytes from the current position; throws EndOfStreamException when fewer remain.
        /// </summary>
        [NotNull]
        public byte[] ReadChecked(int count)
        {
            if(count < 0 || base.Length - Position < count)
                throw new EndOfStreamException(string.Format("Не удалось прочитать {0} байт: осталось {1}", count, base.Length - Position));
            var result = new byte[count];
            Read(result, 0, count);
            return result;
        }

        [NotNull]
        public string DecodeString(int codePage)
        {
            return DecodeString(codePage, false);
        }

        /// <summary>
        /// With changeLineEndings every line break (\r\n, \n or \r) becomes \r\n.
        /// </summary>
        [NotNull]
        public string DecodeString(int codePage, bool changeLineEndings)
        {
            string result = Encoding.GetEncoding(codePage).GetString(Data);
            return changeLineEndings ? ChangeLineEndings(result) : result;
        }

        [NotNull]
        public static BinaryData EncodeString([NotNull] string str, int codePage, bool changeLineEndings)
        {
            if(changeLineEndings)
                str = ChangeLineEndings(str);
            return new BinaryData(Encoding.GetEncoding(codePage).GetBytes(str));
        }

        [NotNull]
        public string ToBase64()
        {
            return Convert.ToBase64String(Data);
        }

        [NotNull]
        public static BinaryData FromBase64([NotNull] string base64)
        {
            return new BinaryData(Convert.FromBase64String(base64));
        }

        [NotNull]
        public XmlDocument DecodeXml()
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.Load(new MemoryStream(Data));
            return xmlDocument;
        }

        [NotNull]
        public static BinaryData EncodeXml([NotNull] XmlDocument xmlDocument)
        {
            var result = new BinaryData();
            xmlDocument.Save(result);
            result.Position = 0;
            return result;
        }

        private static string ChangeLineEndings(string str)
        {
            return str.Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", "\r\n");
        }
    }
}
