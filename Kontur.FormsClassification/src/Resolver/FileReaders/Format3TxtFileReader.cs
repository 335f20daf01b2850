/*
 * Reads "name:value" lines from the start of a text stream into a dictionary. It keeps only names
 * that the classification lists among its format properties, and only the first value seen for
 * each name. Reading stops after ReadInstanceCount lines or at the end of the stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Kontur.FormsClassification.Resolver.FileReaders
{
    internal class Format3TxtFileReader : BaseFileReader<Dictionary<string, string>>
    {
        /// <summary>
        /// Held as an instance field, so a second ReadAllProperties call adds to the same
        /// dictionary and returns the same object; names already present are not overwritten.
        /// </summary>
        private readonly Dictionary<string, string> fileProperties = new Dictionary<string, string>();

        public Format3TxtFileReader(Stream stream, Encoding encoding, IClassification classification)
            : base(stream, encoding, classification)
        {
        }

        public override Dictionary<string, string> ReadAllProperties()
        {
            StreamReader.BaseStream.Seek(0, SeekOrigin.Begin);
            int count = 0;

            while (!StreamReader.EndOfStream && count++ < ReadInstanceCount)
            {
                string line = StreamReader.ReadLine() ?? "";
                // Splits at the first colon only, so "a:b:c" gives name "a" and value "b:c"; the
                // value is not trimmed.
                var splitted = line.Split(new[] {':'}, 2);

                // Lines with no colon carry no property but still count toward the line cap.
                if (splitted.Length < 2)
                    continue;

                AddProperty(splitted[0], splitted[1]);
            }
            return fileProperties;
        }

        private void AddProperty(string name, string value)
        {
            if (classification.AllClassificationFormatProperties.ContainsKey(name) && !fileProperties.ContainsKey(name))
                fileProperties[name] = value;
        }

        public override ReaderType ReaderType { get; } = ReaderType.Format3TxtFileReader;
    }
}
