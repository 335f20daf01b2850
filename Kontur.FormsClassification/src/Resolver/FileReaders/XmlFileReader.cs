using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace Kontur.FormsClassification.Resolver.FileReaders
{
    /// <summary>
    /// Collects the XML properties that the classification lists, stopping after ReadInstanceCount
    /// reader states. The first value seen under each name wins.
    /// </summary>
    internal class XmlFileReader : BaseFileReader<Dictionary<string, string>>
    {
        /// <summary>
        /// Экземпляр типа <see cref="ReaderType"/>. Всегда равен <see cref="ReaderType.XmlFileReader"/>.
        /// </summary>
        public override ReaderType ReaderType { get; } = ReaderType.XmlFileReader;

        /// <summary>
        /// Свойства, считанные данным ридером.
        /// </summary>
        private readonly Dictionary<string, string> fileProperties = new Dictionary<string, string>();

        /// <summary>
        /// Создает ридер XML-файла.
        /// </summary>
        /// <param name="stream">Входящий стрим.</param>
        /// <param name="encoding">Кодировка, в которой был открыт стрим.</param>
        /// <param name="classification">Экземпляр <see cref="IClassification"/> - провайдера классификации.</param>
        public XmlFileReader(Stream stream, Encoding encoding, IClassification classification) : base(stream, encoding, classification)
        {}

        /// <summary>
        /// Filled only after at least one node is read. If the file yields no node, this keeps its
        /// earlier value.
        /// </summary>
        private Encoding estimatedEncoding;
        public override Encoding EstimatedEncoding => estimatedEncoding;

        /// <summary>
        /// Set only on the XmlTextReader path. It is not touched when only the XmlReader fallback
        /// succeeds.
        /// </summary>
        private Encoding xmlDeclarationEncoding;
        public override Encoding XmlDeclarationEncoding => xmlDeclarationEncoding;

        public override Dictionary<string, string> ReadAllProperties()
        {
            // Properties added by a first pass that failed part-way stay in the dictionary.
            // AddProperty never overwrites, so the retry can only add names the first pass did not
            // reach.
            try
            {
                // Попытаться прочитать XML через обычную XmlTextReader (грубоватая и старая - но умеющая больше)
                TryReadWithXmlTextReader();
            }
            catch (XmlException)
            {
                // Если XmlTextReader не смогла прочитать XML
                // (например если файл содержит недопустимые символы в кодировке utf-8),
                // то пробуем еще раз с помощью XmlReader, которая не определяет кодировку из декларации.
                try
                {
                    // A failure here is swallowed too, so a broken file yields whatever properties
                    // were gathered before the error. It may also yield an empty dictionary.
                    TryReadWithXmlReader();
                }
                catch (XmlException)
                {
                }
            }
            // The same dictionary instance is returned on every call. Later calls add to it rather
            // than replace it.
            return fileProperties;
        }

        /// <summary>
        /// Осуществляет чтение файла с помощью <see cref="XmlReader"/>. Устанавливает <see cref="estimatedEncoding"/>
        /// </summary>
        private void TryReadWithXmlReader()
        {
            // Both passes rewind the shared stream, so either can run after the other has consumed
            // it.
            StreamReader.BaseStream.Seek(0, SeekOrigin.Begin);
            // Читаем первые узлы в поисках свойств
            var reader = XmlReader.Create(StreamReader);
            // The counter is checked after Read() succeeds, so at most ReadInstanceCount states
            // are processed.
            int readingCounter = 0;
            string currentElement = null;
            var isSetEncoding = false;

            while (reader.Read() &&
                   readingCounter++ < ReadInstanceCount)
            {
                // Очередное состояние файла было успешно прочитано 

                if (!isSetEncoding)
                {
                    // Заполнение кодировки. Происходит один раз - при первом чтении
                    estimatedEncoding = base.EstimatedEncoding;
                    // On this path the encoding comes from the base reader and not from the XML
                    // declaration.
                    isSetEncoding = true;
                }

                // Из того, что мы прочитали нам нужны или тексты или атрибуты 
                if (reader.NodeType == XmlNodeType.Element)
                {
                    currentElement = reader.LocalName;
                    // Records the presence of an element as "element.<name>" with the marker value
                    // "#element", even when the element has no text.
                    AddProperty($"element.{currentElement}", "#element");
                    while (reader.MoveToNextAttribute())
                        AddProperty(reader.LocalName, reader.Value);
                }

                // After MoveToNextAttribute the node type is Attribute, so an element never also
                // falls into the branches below.
                if (reader.NodeType == XmlNodeType.ProcessingInstruction)
                {
                    // Processing-instruction pseudo-attributes are stored as "<target>_<name>".
                    // For example, <?xml version="1.0"?> gives the key "xml_version" with the
                    // value "1.0".
                    currentElement = reader.LocalName;

                    foreach (Match match in Regex.Matches(reader.Value,
                        @"(.*?)\s*?=\s*?""(.*?)"""))
                    {
                        AddProperty($"{currentElement}_{match.Groups[1].Value.Trim()}", match.Groups[2].Value);
                    }
                }

                // Text is stored under the most recent element or PI name, not the parent. It is
                // skipped when no element has been seen yet.
                if (reader.NodeType == XmlNodeType.Text)
                    AddProperty(currentElement, reader.Value);
            }
        }

        /// <summary>
        /// Осуществляет чтение файла с помощью <see cref="XmlTextReader"/>. Устанавливает <see cref="estimatedEncoding"/> и <see cref="xmlDeclarationEncoding"/>
        /// </summary>
        private void TryReadWithXmlTextReader()
        {
            StreamReader.BaseStream.Seek(0, SeekOrigin.Begin);
            // Читаем первые узлы в поисках свойств
            var reader = new XmlTextReader(StreamReader.BaseStream) { XmlResolver = null };
            int readingCounter = 0;
            string currentElement = null;
            var isSetEncoding = false;

            while (reader.Read() &&
                   readingCounter++ < ReadInstanceCount)
            {
                // Очередное состояние файла было успешно прочитано 

                if (!isSetEncoding)
                {
                    // Заполнение кодировки. Происходит один раз - при первом чтении
                    xmlDeclarationEncoding = reader.Encoding;
                    estimatedEncoding = xmlDeclarationEncoding;
                    isSetEncoding = true;
                }

                // Из того, что мы прочитали нам нужны или тексты или атрибуты 
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // Same handling as the XmlReader pass. Keep the two loops in step so both
                    // passes produce the same property names.
                    currentElement = reader.LocalName;
                    AddProperty($"element.{currentElement}", "#element");
                    while (reader.MoveToNextAttribute())
                        AddProperty(reader.LocalName, reader.Value);
                }

                if (reader.NodeType == XmlNodeType.ProcessingInstruction)
                {
                    currentElement = reader.LocalName;

                    foreach (Match match in Regex.Matches(reader.Value,
                        @"(.*?)\s*?=\s*?""(.*?)"""))
                    {
                        AddProperty($"{currentElement}_{match.Groups[1].Value.Trim()}", match.Groups[2].Value);
                    }
                }

                if (reader.NodeType == XmlNodeType.Text)
                    AddProperty(currentElement, reader.Value);
            }
        }

        /// <summary>
        /// Добавляет свойство, если оно содержится в целевом списке. Если свойство уже добавлено, ничего не делает.
        /// </summary>
        /// <param name="name">Имя добавляемого свойства.</param>
        /// <param name="value">Значение добавляемого свойства.</param>
        private void AddProperty(string name, string value)
        {
            // Names outside the classification's format properties are dropped. Duplicates keep
            // the first value, so the earliest occurrence in the document counts.
            if (classification.AllClassificationFormatProperties.ContainsKey(name)
                && !fileProperties.ContainsKey(name))
                fileProperties[name] = value;
        }
    }
}
