using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Kontur.FormsClassification.Core.Tools
{
    /// <summary>
    /// Extensions: XmlDocument
    /// </summary>
    public static class XmlHelperExtensions
    {
        /// <summary>
        /// Преобразовать XML в поток
        /// </summary>
        /// <returns>Поток, указатель на начале</returns>
        public static Stream ToStream(this XmlDocument xml)
        {
            // The caller owns the returned stream and must dispose it.
            var stream = new MemoryStream();
            xml.Save(stream);
            stream.Flush();
            // Rewound so the caller can read from the start without seeking.
            return stream.SeekToOrigin();
        }

        /// <summary>
        /// Проверить имя Xml ноды
        /// </summary>
        public static bool HasName(this XmlElement element, string name)
        {
            return string.Equals(element.Name, name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Метод позволяет легкое перебрать <see cref="XmlNodeList"/> по типу <typeparamref name="T"/> с получением индекса (как .For (int; i;) )  
        /// </summary>
        /// <typeparam name="T">Тип ноды</typeparam>
        public static IEnumerable<(T item, int index)> WithIndex<T>(this XmlNodeList xmlNodeList)
        {
            // The index is the position in the whole list; Cast throws if any node is not a T.
            return xmlNodeList.Cast<T>().Select((item, index) => (item, index));
        }
    }
}
