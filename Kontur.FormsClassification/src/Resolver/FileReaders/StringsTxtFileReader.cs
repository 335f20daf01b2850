/*
 * Reads a text stream from its start into a list of raw lines. The constant 256 bounds both the
 * number of lines read and the length of each line.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Kontur.FormsClassification.Resolver.FileReaders
{
    /// <summary>
    /// Файлы - строки.
    /// </summary>
    internal class StringsTxtFileReader : BaseFileReader<IList<string>>
    {
        private const int maxStringLength = 256;

        public StringsTxtFileReader(Stream stream, Encoding encoding, IClassification classification)
            : base(stream, encoding, classification)
        { }

        public override IList<string> ReadAllProperties()
        {
            var lines = new List<string>();
            StreamReader.BaseStream.Seek(0, SeekOrigin.Begin);
            int count = 0;

            while (!StreamReader.EndOfStream && count++ < maxStringLength)
            {
                string line = StreamReader.ReadLine();
                // Longer lines are cut, not skipped: a 300-character line keeps its first 256
                // characters.
                if (line?.Length > maxStringLength)
                    line = line.Substring(0, maxStringLength);
                lines.Add(line);
            }

            return lines;
        }

        public override ReaderType ReaderType { get; } = ReaderType.StringsTxtFileReader;
    }
}
