/*
 * Base class for readers that turn a stream into properties of type TProperties. It wraps the
 * stream in a StreamReader that uses the given encoding and does not detect byte order marks. By
 * default it reports that reader's current encoding as both encoding estimates.
 */
using System.Globalization;
using System.IO;
using System.Text;

namespace Kontur.FormsClassification.Resolver.FileReaders
{
    internal abstract class BaseFileReader<TProperties> : IFileReader<TProperties>, IFileReaderInfo
    {
        protected readonly StreamReader StreamReader;
        protected readonly IClassification classification;

        protected readonly CultureInfo RussianCulture = new CultureInfo("ru-RU");

        /// <summary>
        /// Shared cap on the number of lines a subclass read loop may consume.
        /// </summary>
        protected const int ReadInstanceCount = 256;

        protected BaseFileReader(Stream stream, Encoding encoding, IClassification classification)
        {
            this.classification = classification;
            StreamReader = new StreamReader(stream, encoding, false);
        }
        
        public virtual Encoding EstimatedEncoding => StreamReader.CurrentEncoding;
        public virtual Encoding XmlDeclarationEncoding => StreamReader.CurrentEncoding;
        public abstract TProperties ReadAllProperties();
        public abstract ReaderType ReaderType { get; }
    }
}
