/*
 * Turns a provider's XML check protocol into a ProviderProtocol, which holds an overall check
 * result and an HTML page of the messages. The byte-array overload wraps the bytes in a stream and
 * calls the stream overload. That overload loads the whole XML and reads the level and description
 * of each error element. It takes the check result from the most severe level present, then
 * renders the messages ordered by level value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;

using TelnoVik.GARLENOR.DOM;

namespace TelnoVik.Formats.ProviderProtocol
{
    /// <summary>
    /// Reads the provider's check protocol: an "errors" root with "error" children, each with
    /// "level" and "description" attributes. The most severe level gives the check result, and the
    /// messages are laid out as an HTML page.
    /// </summary>
    public class ProviderProtocolFactory
    {
        /// <summary>
        /// The protocol carries all it needs; inputProperties are not read.
        /// </summary>
        public ProviderProtocol Create(Stream content, IEnumerable<PropEntry> inputProperties)
        {
            if (content == null)
                throw new ArgumentNullException("content");

            // With the resolver set to null, external resources referenced by the XML are not
            // fetched.
            var document = new XmlDocument { XmlResolver = null };
            document.Load(content);
            // Selecting from the document node matches only the top element, so the root itself
            // must be named errors.
            var errorLog = document.SelectSingleNode(ErrorsElementName);
            if (errorLog == null)
                throw new FormatException("В протоколе спецоператора нет элемента " + ErrorsElementName);

            // Only direct error children are read. An absent attribute comes back from
            // GetAttribute as an empty string.
            var errors = errorLog.SelectNodes(ErrorElementName).Cast<XmlElement>()
                .Select(e => new { Level = ErrorLevel.Parse(e.GetAttribute("level")), Description = e.GetAttribute("description") })
                .ToList();

            // Error outranks Warning, so one error among many warnings gives CheckResult.Error. A
            // list with neither level gives OK.
            var checkResult = errors.Any(e => e.Level == ErrorLevel.Error) ? CheckResult.Error
                : errors.Any(e => e.Level == ErrorLevel.Warning) ? CheckResult.Warning
                : CheckResult.OK;

            var body = new StringBuilder();
            // Every level other than Error uses the warning format. Descriptions are HTML-encoded,
            // so any markup in them shows as text.
            foreach (var error in errors.OrderBy(e => e.Level.Value))
                body.AppendFormat(error.Level == ErrorLevel.Error ? MessageErrorFormat : MessageWarningFormat, WebUtility.HtmlEncode(error.Description));

            // An empty list gives the fixed no-issues message instead of an empty body.
            return new ProviderProtocol(checkResult, string.Format(PageTemplate, errors.Count == 0 ? MessageOK : body.ToString()));
        }

        public ProviderProtocol Create(byte[] content)
        {
            if (content == null)
                throw new ArgumentNullException("content");

            // The stream is disposed once the protocol is built; null is passed for input
            // properties because the stream overload never reads them.
            using (var stream = new MemoryStream(content))
                return Create(stream, null);
        }

        private const string ErrorsElementName = "errors";
        private const string ErrorElementName = "error";
        private const string PageTemplate = "<!DOCTYPE html><html><head><meta http-equiv='content-type' content='text/html; charset=utf-8'></head><body>{0}</body></html>";
        private const string MessageOK = "<p>Без ошибок и предупреждений</p>";
        private const string MessageErrorFormat = "<p><b>Ошибка</b>: {0}</p>";
        private const string MessageWarningFormat = "<p><b>Предупреждение</b>: {0}</p>";
    }
}
