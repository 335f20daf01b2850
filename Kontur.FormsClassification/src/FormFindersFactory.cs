/*
 * Builds the candidate form finders for one input stream, choosing readers and encodings by
 * content type. XML content gets two format-property finders, cp1251 and then UTF-8; other content
 * gets a cp866 Format3 text finder, a UTF-16 XML finder and a cp1251 strings-based
 * TxtContentFormFinder.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Resolver.FileReaders;
using Vostok.Logging.Abstractions;

namespace Kontur.FormsClassification
{
    internal static class FormFindersFactory
    {
        internal static IEnumerable<IFormFinder> GetFormFinders(
            Stream stream, ContentType contentType, IClassification classification,
            IDictionary<string, string> externalProperties, IClassificationSettings settings, ILog log)
        {
            var result = new List<IFormFinder>();

            if (contentType == ContentType.Xml)
            {
                // Every finder wraps the same stream, and each reads its properties in its
                // constructor, so the readers run on it one after another while this list is
                // built.
                result.Add(new FormatPropertiesFormFinder(
                    new XmlFileReader(stream, Encoding.GetEncoding(1251), classification), settings, log, externalProperties));
                result.Add(new FormatPropertiesFormFinder(
                    new XmlFileReader(stream, Encoding.UTF8, classification), settings, log, externalProperties));
            }
            else
            {
                result.Add(new FormatPropertiesFormFinder(
                    new Format3TxtFileReader(stream, Encoding.GetEncoding(866), classification), settings, log,
                    externalProperties));
                result.Add(new FormatPropertiesFormFinder(
                    new XmlFileReader(stream, Encoding.GetEncoding("utf-16"), classification), settings, log,
                    externalProperties));
                // The only finder that is given no external properties.
                result.Add(new TxtContentFormFinder(new StringsTxtFileReader(stream, Encoding.GetEncoding(1251), classification), settings, log));
            }

            return result;
        }
    }
}
