/*
 * Describes a received reply from its file name and bytes. The constructor derives ReplyType from
 * the name's prefix, and Format from whether the content parses as XML.
 */
using System;
using System.IO;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
    /// <summary>
    /// Свойства ответа на запрос формата ИОН
    /// </summary>
    public class IONReplyProperties
    {
        public IONReplyProperties(byte[] content, string fileName)
        {
            OriginalFileName = fileName;
            ReplyType = GetReplyType(fileName);
            Format = GetFormat(content);
        }

        /// <summary>
        /// Тип ответа на запрос формата ИОН
        /// </summary>
        public ReplyType ReplyType { get; private set; }

        /// <summary>
        /// Исходное имя файла
        /// </summary>
        public string OriginalFileName { get; private set; }

        /// <summary>
        /// Формат ответа на запрос формата ИОН
        /// </summary>
        public Format Format { get; private set; }

        private ReplyType GetReplyType(string fileName)
        {
            // The first five characters, lower-cased, choose the type, so "IU_SP" and "iu_sp"
            // match alike. Unknown prefixes give Undefined. A name shorter than five characters
            // makes Substring throw.
            switch (fileName.Substring(0, 5).ToLower())
            {
                case "iu_sp": return ReplyType.СправкаОСостоянииРасчетов;
                case "iu_vo": return ReplyType.Выписка;
                case "iu_pn": return ReplyType.Перечень;
                case "iu_at": return ReplyType.АктСверки;
                case "no_ot": return ReplyType.СправкаОбИсполненииОбязанностей;
                case "np_np": return ReplyType.Протокол;
                case "no_np": return ReplyType.СообщениеОбОтказе;
            }
            return ReplyType.Undefined;
        }

        private Format GetFormat(byte[] content)
        {
            var reader = new XmlTextReader(new MemoryStream(content));
            // With no resolver, the reader does not fetch external resources that the content
            // refers to.
            reader.XmlResolver = null;
            try
            {
                reader.MoveToContent();
                // Only the first element is read through. An XmlException there makes the bytes
                // count as text, and content after that element is not examined.
                reader.ReadOuterXml();
                return Format.Xml;
            } 
            catch(XmlException)
            {
                return Format.Txt;
            }
        }
    }
}
