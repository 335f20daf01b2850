/*
 * Renders a ProviderProtocolErrorLog as a standalone HTML page. FormatText asks GetErrorLogHtml
 * for the body. That method first builds an ordered list of document keys and a key-to-errors
 * dictionary, either per document or as one shared block, and then writes one div per key. Each
 * div has an optional heading and either an OK message or its messages, with errors before other
 * levels. Each message is followed by its source, rendered as nested lists from an XML tree or as
 * one italic item, and all text taken from the log is HTML-encoded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;

using TelnoVik.GARLENOR.DOM;
using TelnoVik.GARLENOR.DOM.Helpers;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    /// <summary>
    /// Класс, генерирующий лог в html-формате
    /// </summary>
    public class ProviderProtocolTextFormatter
    {
        /// <summary>
        /// Инициализирует новый объект <see cref="ProviderProtocolTextFormatter"/> класса.
        /// </summary>
        /// <param name="errorLog">Лог ошибок в формате xml. Описание структуры лога приведено в файле error-log.xsd</param>
        /// <param name="groupLogByDocuments">Параметр.
        /// Если входной лог сформирован для нескольких документов, параметр определяет, формировать ли общий лог
        /// или группировать ошибки по отдельным документам</param>
        public ProviderProtocolTextFormatter(ProviderProtocolErrorLog errorLog, bool groupLogByDocuments)
        {
            this.errorLog = errorLog;
            this.groupLogByDocuments = groupLogByDocuments;
        }

        /// <summary>
        /// Генерирует текстовое описание протокола
        /// </summary>
        public string FormatText()
        {
            string content = GetErrorLogHtml();
            // An empty log gives null here, so the page body still says there are no errors or
            // warnings.
            if (string.IsNullOrEmpty(content))
                content = MessageOK;

            // The styles are passed as a format argument rather than written into PageTemplate,
            // because their CSS braces would otherwise be read as format items.
            return string.Format(PageTemplate, content, ProtocolStyles);
        }

        #region Finalize text formatting

        private string GetErrorLogHtml()
        {
            if (errorLog.Count == 0)
                return null;

            var text = new StringBuilder();
            List<ProviderProtocolDocumentKey> orderedDocumentKeys;
            Dictionary<ProviderProtocolDocumentKey, List<ProviderProtocolError>> documentsLog = groupLogByDocuments
                ? GetDocumentsGroupedErrorLog(out orderedDocumentKeys)
                : GetCommonErrorLog(out orderedDocumentKeys);

            foreach (ProviderProtocolDocumentKey documentKey in orderedDocumentKeys)
            {
                // A heading is only shown when there are several blocks, so a single block,
                // including the common one, is never titled.
                string documentGroupHeader = orderedDocumentKeys.Count > 1 ? GetDocumentGroupHeader(documentKey) : string.Empty;

                text.Append(DocumentBlockBegin);

                // GetDocumentGroupHeader returns null for types other than the report and its
                // attachments, so such blocks stay untitled even when there are several.
                if (!string.IsNullOrEmpty(documentGroupHeader))
                {
                    text.AppendFormat(DocumentNameFormat, WebUtility.HtmlEncode(documentGroupHeader));
                }

                // Documents that were checked but produced no errors have no dictionary entry and
                // get the OK message.
                List<ProviderProtocolError> documentErrorLog = documentsLog.ContainsKey(documentKey) ? documentsLog[documentKey] : null;
                if (documentErrorLog == null || documentErrorLog.Count == 0)
                {
                    text.Append(MessageOK);
                }
                else
                {
                    // OrderBy is stable, so errors come first and messages of the same level keep
                    // their order in the log.
                    foreach (ProviderProtocolError l in documentErrorLog.OrderBy(l => l.Level, new ErrorLevelComparer()))
                    {
                        // Every level other than Error is rendered with the warning template.
                        text.AppendFormat(l.Level == ErrorLevel.Error ? MessageErrorFormat : MessageWarningFormat, WebUtility.HtmlEncode(l.Description));
                        AppendErrorSource(text, l.Source);
                    }
                }
                text.Append(DocumentBlockEnd);
            }
            return text.ToString();
        }

        /// <summary>
        /// Orders the blocks as follows: the report first, if any key has the type report; then
        /// documents with errors, in the order their first error appears; then the remaining
        /// checked documents, in attribute order. Checked-document keys pair DocumentTypes and
        /// DocumentFilenames by index, so the two lists must be the same length. Grouping and
        /// deduplication depend on ProviderProtocolDocumentKey equality.
        /// </summary>
        private Dictionary<ProviderProtocolDocumentKey, List<ProviderProtocolError>> GetDocumentsGroupedErrorLog([NotNull] out List<ProviderProtocolDocumentKey> orderedDocumentKeys)
        {
            orderedDocumentKeys = new List<ProviderProtocolDocumentKey>();
            // загружаем список всех проверенных документов
            var checkedDocumentKeys = errorLog.DocumentTypes.Select((type, index) => new ProviderProtocolDocumentKey(type, errorLog.DocumentFilenames[index])).ToList();

            //группируем все ошибки по документам документооборота
            var documentsWithErrors = errorLog.GroupBy(error => new ProviderProtocolDocumentKey(error.DocumentType, error.Filename)).ToList();

            // Отчет идет в начале протокола
            ProviderProtocolDocumentKey reportDocumentKey = GetReportDocumentKey(checkedDocumentKeys.Concat(documentsWithErrors.Select(gr => gr.Key)));
            // When no report key exists this passes null, which AddDocumentKey ignores.
            AddDocumentKey(reportDocumentKey, orderedDocumentKeys);

            //для каждого документа логи по его ошибкам
            var documentsLog = new Dictionary<ProviderProtocolDocumentKey, List<ProviderProtocolError>>();
            foreach (var documentWithErrors in documentsWithErrors)
            {
                AddDocumentKey(documentWithErrors.Key, orderedDocumentKeys);
                if (documentsLog.ContainsKey(documentWithErrors.Key))
                    documentsLog[documentWithErrors.Key] = documentWithErrors.ToList();
                else
                    documentsLog.Add(documentWithErrors.Key, documentWithErrors.ToList());
            }

            // Documents already added above are skipped, so only checked documents without errors
            // are appended here.
            foreach (var checkedDocumentKey in checkedDocumentKeys)
                AddDocumentKey(checkedDocumentKey, orderedDocumentKeys);

            return documentsLog;
        }

        private Dictionary<ProviderProtocolDocumentKey, List<ProviderProtocolError>> GetCommonErrorLog([NotNull] out List<ProviderProtocolDocumentKey> orderedDocumentKeys)
        {
            // All errors share one key with an empty type and file name, so everything lands in
            // one untitled block, whatever document it came from.
            var documentTypeKey = new ProviderProtocolDocumentKey(string.Empty, string.Empty);
            orderedDocumentKeys = new List<ProviderProtocolDocumentKey> {documentTypeKey};
            return new Dictionary<ProviderProtocolDocumentKey, List<ProviderProtocolError>> { { documentTypeKey, errorLog } };
        }

        private void AddDocumentKey(ProviderProtocolDocumentKey documentKey, [NotNull] List<ProviderProtocolDocumentKey> documentKeys)
        {
            // Skips null keys and duplicates, so each key keeps the position of its first
            // insertion.
            if (documentKey != null && !documentKeys.Contains(documentKey))
                documentKeys.Add(documentKey);
        }

        private ProviderProtocolDocumentKey GetReportDocumentKey(IEnumerable<ProviderProtocolDocumentKey> documentKeys)
        {
            if (documentKeys == null)
                return null;

            // The first key in the given sequence whose type equals report, or null if there is
            // none.
            return documentKeys.FirstOrDefault(key => key.DocumentType == ReportDocumentType);
        }

        private string GetDocumentGroupHeader(ProviderProtocolDocumentKey documentKey)
        {
            if (documentKey.DocumentType == ReportDocumentType)
                return ReportHeader;

            if (documentKey.DocumentType == ReportAttachmentDocumentType)
            {
                // Attachment blocks are titled with a description derived from the file name.
                return ReportAttachmentTypeDescriptor.GetAttachmentDescription(documentKey.Filename);
            }

            return null;
        }

        #endregion

        #region Format error's source helpers

        /// <summary>
        /// Tree sources are expanded into nested lists, string sources become one italic list item,
        /// and any other source type adds nothing.
        /// </summary>
        private static void AppendErrorSource(StringBuilder stringBuilder, ErrorSource errorSource)
        {
            var source = errorSource as TreeNodeErrorSource;
            if (source != null)
            {
                XmlElement xmlNode = source.DataTreeNodeDescriptionElement;
                ProcessTreeNodeErrorSourceElement(stringBuilder, xmlNode);
            }
            else
            {
                var strSource = errorSource as StringErrorSource;
                if (strSource != null)
                    stringBuilder.AppendFormat(PlainDescriptionFormat, WebUtility.HtmlEncode(strSource.Description));
            }
        }

        /// <summary>
        /// Walks the description tree depth first. A node whose name attribute is non-empty opens a
        /// list item holding that name, its children are nested inside, and the item is closed
        /// afterwards. Unnamed nodes add no markup, but their children are still visited at the
        /// same level. For example, an element named X that contains an element named Y yields list
        /// item X holding a nested list with item Y.
        /// </summary>
        private static void ProcessTreeNodeErrorSourceElement(StringBuilder stringBuilder, XmlNode xmlNode)
        {
            // Non-element nodes such as text have no attribute collection, which ends the
            // recursion there.
            if (xmlNode.Attributes == null)
                return;

            XmlAttribute descriptionAttribute = xmlNode.Attributes[DataNodeAttributeName];
            bool needProcessChildElements = !string.IsNullOrEmpty(descriptionAttribute.Return(a => a.Value));
            if (needProcessChildElements)
                stringBuilder.AppendFormat(TreenodeDescriptionBeginFormat, WebUtility.HtmlEncode(descriptionAttribute.Value));

            foreach (XmlNode childNode in xmlNode.ChildNodes)
                ProcessTreeNodeErrorSourceElement(stringBuilder, childNode);

            // Closing only when an item was opened keeps the tags balanced.
            if (needProcessChildElements)
                stringBuilder.Append(TreenodeDescriptionEnd);
        }

        #endregion

        #region Nested type: ErrorLevelComparer

        /// <summary>
        /// Puts Error before any other level and treats equal levels as equal.
        /// </summary>
        internal class ErrorLevelComparer : IComparer<ErrorLevel>
        {
            public int Compare(ErrorLevel x, ErrorLevel y)
            {
                if (x == y)
                    return 0;

                return x == ErrorLevel.Error ? -1 : 1;
            }
        }

        #endregion

        private const string PageTemplate = "<!DOCTYPE html><html><head><meta http-equiv='content-type' content='text/html; charset=utf-8'><style type='text/css'>{1}</style></head><body>{0}</body></html>";
        private const string DocumentNameFormat = "<h2>{0}</h2>";
        private const string DocumentBlockBegin = "<div class='document-log'>";
        private const string DocumentBlockEnd = "</div>";
        private const string ProtocolStyles = "html{font-family:Tahoma;font-size:14px;}" +
                                              "h2{font-size:18px;font-weight:normal;margin-bottom:10px;}" +
                                              "p{margin-top:10px; margin-bottom:5px;}" +
                                              "ul{ margin-top:0px;margin-bottom:0px;}" +
                                              ".document-log{margin-top:0px;margin-bottom:20px;}" +
                                              ".ok-message{}" +
                                              ".error-message{}" +
                                              ".warning-message{}" +
                                              ".plain-description{font-style:italic; list-style-type:none;}" +
                                              ".treenode-description{font-style:italic; list-style-type:disc;}";

        /// <summary>
        /// Used both for a single block without errors and as the whole body when the log is empty.
        /// </summary>
        private const string MessageOK = "<p class='ok-message'>Без ошибок и предупреждений</p>";

        private const string MessageErrorFormat = "<p class='error-message'><b>Ошибка</b>: {0}</p>";
        private const string MessageWarningFormat = "<p class='warning-message'><b>Предупреждение</b>: {0}</p>";
        private const string PlainDescriptionFormat = "<ul><li class='plain-description'>{0}</li></ul>";
        private const string TreenodeDescriptionBeginFormat = "<ul><li class='treenode-description'>{0}";
        private const string TreenodeDescriptionEnd = "</li></ul>";

        /// <summary>
        /// Attribute read from each tree node to get the text shown for it.
        /// </summary>
        private const string DataNodeAttributeName = "name";
        /// <summary>
        /// Document type values compared with the document keys to place and title the report and
        /// its attachments.
        /// </summary>
        private const string ReportDocumentType = "report";
        private const string ReportAttachmentDocumentType = "reportAttachment";
        private const string ReportHeader = "Отчет";

        private readonly ProviderProtocolErrorLog errorLog;
        private readonly bool groupLogByDocuments;
    }
}
