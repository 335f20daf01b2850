using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using TelnoVik.GARLENOR.DOM;
using TelnoVik.GARLENOR.DOM.Helpers;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    /// <summary>
    /// Класс для работы с логом ошибок
    /// </summary>
    public class ProviderProtocolErrorLog : List<ProviderProtocolError>
    {
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public ProviderProtocolErrorLog()
        {
            // Both lists start empty so a log with no header attributes still has equal counts and
            // can be grouped by document.
            DocumentTypes = new List<string>();
            DocumentFilenames = new List<string>();
        }

        /// <summary>
        /// Конструктор по списку ошибок
        /// </summary>
        public ProviderProtocolErrorLog(IEnumerable<ProviderProtocolError> errorLog)
            : base(errorLog)
        {
            DocumentTypes = new List<string>();
            DocumentFilenames = new List<string>();
        }

        /// <summary>
        /// Тип документов последнего документооборота, проверенных при формировании лога
        /// </summary>
        public List<string> DocumentTypes { get; private set; }

        /// <summary>
        /// Имена файлов последнего документооборота, проверенных при формировании лога
        /// </summary>
        public List<string> DocumentFilenames { get; private set; }

        /// <summary>
        /// Each child element becomes one error; children that ProviderProtocolError.Deserialize
        /// returns null for are dropped rather than failing the whole log.
        /// </summary>
        private ProviderProtocolErrorLog(XmlNode errorLogElement)
            : this()
        {
            //выбираем заголовок лога ошибок и разбираем его
            if (errorLogElement.Attributes != null)
                ParseAttributes(errorLogElement.Attributes);

            //обрабатываем ошибки для каждого документа
            errorLogElement.SelectNodes("*").Do(nodes => AddRange(nodes
                .Cast<XmlElement>()
                .Select(ProviderProtocolError.Deserialize)
                .Where(e => e != null)));
        }

        /// <summary>
        /// Both attributes are comma-separated lists matched by position: the type at index i
        /// belongs to the file name at index i.
        /// </summary>
        private void ParseAttributes([NotNull] XmlAttributeCollection errorLogAttributes)
        {
            //проверяем, какие документы и файлы проверялись
            if (errorLogAttributes[AttributeCheckedDocumentTypes] != null && errorLogAttributes[AttributeCheckedDocumentTypes].Value != null)
                DocumentTypes = new List<string>(errorLogAttributes[AttributeCheckedDocumentTypes].Value.Split(','));

            // A missing attribute leaves its list empty, so giving only one of the two attributes
            // makes the counts differ and throws.
            if (errorLogAttributes[AttributeCheckedDocumentFilenames] != null && errorLogAttributes[AttributeCheckedDocumentFilenames].Value != null)
                DocumentFilenames = new List<string>(errorLogAttributes[AttributeCheckedDocumentFilenames].Value.Split(','));

            //названия полей являются ключами, DocumentTypes.Count должно равняться DocumentFilenames.Count всегда (предполагается, что это непустые поля, иначе они не попали бы в лог проверки)
            if (DocumentTypes.Count != DocumentFilenames.Count)
                throw new ArgumentOutOfRangeException("Количество документов не совпадает с количеством имен файлов", (Exception)null);
        }

        /// <summary>
        /// Получить объект лога ошибок из xml, сформированного известным нам протоколом.
        /// </summary>
        public static ProviderProtocolErrorLog Deserialize([NotNull] Stream content)
        {
            // With XmlResolver set to null, external entities and DTDs named in the protocol are
            // not fetched while loading.
            var errorLogDocument = new XmlDocument();
            errorLogDocument.XmlResolver = null;
            errorLogDocument.Load(content);
            return Deserialize(errorLogDocument);
        }

        /// <summary>
        /// Получить объект лога ошибок из xml, сформированного известным нам протоколом.
        /// </summary>
        public static ProviderProtocolErrorLog Deserialize(XmlDocument errorLogDocument)
        {
            // Returns null when the document has no root-level "errors" element.
            return errorLogDocument.SelectSingleNode(ElementName)
                .Return(e => new ProviderProtocolErrorLog(e));
        }

        /// <summary>
        /// Элемент лога ошибок
        /// </summary>
        public const string ElementName = "errors";

        /// <summary>
        /// Атрибут для типов документов, проверявшихся при последнем документообороте
        /// </summary>
        public const string AttributeCheckedDocumentTypes = "checked-document-types";

        /// <summary>
        /// Атрибут для имен файлов документов, проверявшихся при последнем документообороте
        /// </summary>
        public const string AttributeCheckedDocumentFilenames = "checked-document-filenames";
    }
}
