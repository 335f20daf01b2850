using System.IO;
using System.Xml;
using JetBrains.Annotations;

namespace Kontur.FormsClassification
{
    /// <summary>
    /// Определитель типа данных потока
    /// </summary>
    [PublicAPI]
    public static class StreamContentTypeSolver
    {
        /// <summary>
        /// Решение определения типа контента потока
        /// </summary>
        /// <param name="data">Поток, тип данных которого нужно определить</param>
        /// <param name="xmlReaderSettings">Переопределение текущих настроек XML ридера</param>
        /// <returns></returns>
        public static ContentType Solve( Stream data, XmlReaderSettings xmlReaderSettings )
        {
            try
            {
                // Rewinds first because the stream may already have been read by earlier checks.
                data.Seek(0, SeekOrigin.Begin);
                var xmlReader = XmlReader.Create(new StreamReader(data, true), xmlReaderSettings);
                // Reading the first node is enough; content that throws XmlException there is
                // reported as unknown.
                xmlReader.Read();
                return ContentType.Xml;
            }
            catch( XmlException )
            {
                return ContentType.Unknown;
            }
            finally
            {
                // Rewinds again so callers read from the start whatever the result.
                data.Seek(0, SeekOrigin.Begin);
            }
        }
    }
}
