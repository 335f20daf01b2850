/*
 * Converts BinaryData to and from hexadecimal text, streams, Base64, encoded strings and XML
 * documents. The hex and stream conversions are done here, and the others delegate to BinaryData's
 * own methods. A static table of accepted hex digits is built once and used to validate input
 * before any parsing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Core
{
    public class BinaryDataConversion
    {
        [NotNull]
        public static string ToHex([NotNull] BinaryData binaryData)
        {
            // Each byte becomes exactly two uppercase hex digits, so bytes 0x0A and 0xFF give
            // "0AFF". The builder is sized for that up front.
            var sb = new StringBuilder(binaryData.Length * 2);
            byte[] buffer = binaryData.GetBuffer();
            for(int i = 0; i < buffer.Length; i++)
                sb.Append(buffer[i].ToString("X2"));
            return sb.ToString();
        }

        [NotNull]
        public static BinaryData FromHex([NotNull] string hex)
        {
            // Input is fully validated before any byte is parsed, so Convert.ToByte only sees
            // valid pairs. An odd length such as "ABC" is rejected, and so is any character
            // outside the table. An empty string passes and yields zero bytes.
            if(hex.Length % 2 != 0)
                throw new ArgumentException("Длина шестнадцатиричного выражения должна быть чётной", "hex");
            foreach(char chr in hex)
            {
                if(!hexChars.ContainsKey(chr))
                    throw new ArgumentException(string.Format("В шестнадцатиричном выражении присутсвует недопустимый символ '{0}'", chr), "hex");
            }
            int length = hex.Length / 2;
            var bytes = new byte[length];
            for(int i = 0; i < length; i++)
            {
                // Pair i covers characters 2i and 2i+1. Both letter cases are accepted, so "0aFF"
                // gives 0x0A and then 0xFF.
                string byteString = hex.Substring(i * 2, 2);
                bytes[i] = Convert.ToByte(byteString, 16);
            }
            return new BinaryData(bytes);
        }

        [NotNull]
        public static BinaryData FromStream([NotNull] Stream stream)
        {
            var result = new BinaryData();
            var buffer = new byte[1024];
            for(;;)
            {
                // Reads in 1024-byte blocks until Read returns 0, which marks the end of the
                // stream.
                int bytesRead = stream.Read(buffer, 0, 1024);
                if(bytesRead == 0) break;
                result.Write(buffer, 0, bytesRead);
            }
            // Rewinds so that the caller reads the returned data from the start, not from the end
            // position left by the writes.
            result.Position = 0;
            return result;
        }

        [NotNull]
        public static Stream ToStream([NotNull] BinaryData data)
        {
            return new MemoryStream(data.GetBuffer());
        }

        [NotNull]
        public static string ToBase64([NotNull] BinaryData binaryData)
        {
            return binaryData.ToBase64();
        }

        [NotNull]
        public static BinaryData FromBase64([NotNull] string base64)
        {
            return BinaryData.FromBase64(base64);
        }

        [NotNull]
        public static string ToString([NotNull] BinaryData binaryData, int encoding, bool changeLineEndings)
        {
            return binaryData.DecodeString(encoding, changeLineEndings);
        }

        [NotNull]
        public static BinaryData FromString([NotNull] string str, int encoding, bool changeLineEndings)
        {
            return BinaryData.EncodeString(str, encoding, changeLineEndings);
        }

        [NotNull]
        public static XmlDocument ToXml([NotNull] BinaryData binaryData)
        {
            return binaryData.DecodeXml();
        }

        [NotNull]
        public static BinaryData FromXml([NotNull] XmlDocument xmlDocument)
        {
            return BinaryData.EncodeXml(xmlDocument);
        }

        static BinaryDataConversion()
        {
            // Used as a set of the 22 allowed characters; the bool value carries no meaning.
            hexChars = new Dictionary<char, bool>();
            foreach(char chr in "0123456789ABCDEFabcdef")
                hexChars.Add(chr, true);
        }

        private static readonly Dictionary<char, bool> hexChars;
    }
}
