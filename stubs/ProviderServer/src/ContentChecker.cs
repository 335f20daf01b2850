// Stands in for the provider's format check and print service: checks a report's content (well-formed XML, the file
// name matching the file id the content names) and makes a plain-text printable form of it.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;

namespace ProviderServer
{
    public static class ContentChecker
    {
        public class Result
        {
            public List<string> Errors { get; } = new List<string>();
            public List<string> Warnings { get; } = new List<string>();
            public string FileId { get; set; }
            // A report signed by a representative (Подписант ПрПодп="2") needs a warrant.
            public bool NeedWarrant { get; set; }
        }

        // Encrypted content is read when it is encrypted to the server's certificate (options).
        public static Result Check(byte[] content, string filename, ServerOptions options, string compression = null, string encryption = null)
        {
            var result = new Result();
            if(!string.IsNullOrEmpty(encryption) && encryption != "None" && content != null)
            {
                content = Cms.Decrypt(content, options);
                if(content == null)
                {
                    result.Warnings.Add("Содержимое зашифровано не на сертификат сервера и не проверено.");
                    return result;
                }
            }
            if(content == null || content.Length == 0)
            {
                result.Errors.Add("Файл " + filename + " пуст.");
                return result;
            }
            XmlDocument document;
            try
            {
                document = Load(Unpack(content, compression));
            }
            catch(Exception e)
            {
                result.Errors.Add("Файл " + filename + " не является правильно построенным XML: " + e.Message);
                return result;
            }
            result.FileId = document.DocumentElement?.GetAttribute("ИдФайл");
            result.NeedWarrant = document.SelectSingleNode("//Подписант[@ПрПодп='2']") != null;
            var name = Path.GetFileNameWithoutExtension(filename ?? "");
            if(string.IsNullOrEmpty(result.FileId))
                result.Warnings.Add("В файле нет идентификатора файла (ИдФайл).");
            else if(!string.Equals(result.FileId, name, StringComparison.OrdinalIgnoreCase))
                result.Errors.Add($"Имя файла {filename} не совпадает с идентификатором файла {result.FileId}.");
            return result;
        }

        public static string PrintableForm(byte[] content, string filename)
        {
            var text = new StringBuilder();
            text.AppendLine("Файл: " + filename);
            try
            {
                Write(text, Load(content).DocumentElement, 0);
            }
            catch(XmlException)
            {
                text.AppendLine(Encoding.UTF8.GetString(content));
            }
            return text.ToString();
        }

        public static byte[] Unpack(byte[] content, string compression)
        {
            if(compression == null || compression == "None")
                return content;
            using(var gzip = compression == "Deflate" ? (Stream)new DeflateStream(new MemoryStream(content), CompressionMode.Decompress) : new GZipStream(new MemoryStream(content), CompressionMode.Decompress))
            using(var buffer = new MemoryStream())
            {
                gzip.CopyTo(buffer);
                return buffer.ToArray();
            }
        }

        // The encoding comes from the XML declaration (windows-1251 for the FNS formats).
        private static XmlDocument Load(byte[] content)
        {
            var document = new XmlDocument();
            document.Load(new MemoryStream(content));
            return document;
        }

        private static void Write(StringBuilder text, XmlElement element, int depth)
        {
            var indent = new string(' ', depth * 2);
            text.Append(indent).Append(element.Name);
            foreach(XmlAttribute attribute in element.Attributes)
                text.Append("  ").Append(attribute.Name).Append(": ").Append(attribute.Value);
            var ownText = string.Concat(element.ChildNodes.OfType<XmlText>().Select(x => x.Value)).Trim();
            if(ownText.Length > 0)
                text.Append("  ").Append(ownText);
            text.AppendLine();
            foreach(var child in element.ChildNodes.OfType<XmlElement>())
                Write(text, child, depth + 1);
        }
    }
}
