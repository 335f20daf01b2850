/*
 * Reads the common header of an ED PFR XML document. The constructor locates the ЭДПФР element and
 * the form element inside it. ReadCommonData then picks a per-form reader by that element's name
 * and hands it the GUID and timestamp from ReadEdPfrData. These are read once and reused, so
 * repeated ReadCommonData calls share one EdPfrData instance. A malformed GUID or date node
 * surfaces as an IncorrectNodeException subclass carrying the failing XPath.
 */
using System;
using System.Linq;
using System.Xml;

using TelnoVik.GARLENOR.DOM.Helpers;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    internal class EdPfrReader : PfrReaderBase, IEdPfrReader
    {
        #region + Внутренние классы +

        internal class IncorrectNodeException : Exception
        {
            public IncorrectNodeException(string xpath, Exception innerException) : base(string.Format("Узел {0} отсутствует или содержит некорректное значение", xpath), innerException)
            {
            }
        }

        /// <summary>
        /// The subclasses let callers catch GUID and date-time failures separately, or both
        /// together through IncorrectNodeException.
        /// </summary>
        internal class IncorrectGuidException : IncorrectNodeException
        {
            public IncorrectGuidException(string xpath, Exception ex) : base(xpath, ex)
            {
            }
        }

        internal class IncorrectDateTimeException : IncorrectNodeException
        {
            public IncorrectDateTimeException(string xpath, Exception ex) : base(xpath, ex)
            {
            }
        }

        #endregion

        public EdPfrReader(XmlDocument doc, XPath xpath, XmlNamespaceManager xmlnsManager) : base(xpath, xmlnsManager)
        {
            elementEdpfr =
                (XmlElement)doc.SelectSingleNode(xpath.New().AppendLocalName("ЭДПФР").ToString(), xmlnsManager);
            var comparer = new IgnoreCaseComparer();
            // Foreground forms are searched first. If the ЭДПФР element holds both a СЗВ-СТАЖ and
            // a СЗВ-М child, СЗВ-СТАЖ is chosen regardless of document order; within one list, the
            // first matching child in document order wins.
            elementBunch = FirstOrDefaultChild(elementEdpfr, ForegroundElements, comparer)
                           ??
                           FirstOrDefaultChild(elementEdpfr, BackgroundElements, comparer);
            // formName drives the reader choice in CreateCommonDataReader. If neither list
            // matched, elementBunch is null and this line throws NullReferenceException.
            formName = elementBunch.LocalName;
        }

        public static readonly string[] ForegroundElements = new[] { "СЗВ-СТАЖ", "СЗВ-КОРР", "СЗВ-ИСХ" };
        public static readonly string[] BackgroundElements = new[] { "РСВ-2", "РВ-3", "СЗВ-М", "ОДВ-1", "СЗВ-ТД" };

        private const string ServiceInfoXmlElementName = "СлужебнаяИнформация";

        private readonly XmlElement elementBunch;
        private readonly XmlElement elementEdpfr;
        private readonly string formName;

        private EdPfrData edPfrData;

        public EdPfrData ReadEdPfrData()
        {
            // Later calls return the same instance, so every per-form reader and caller sees one
            // GUID and timestamp.
            if(edPfrData != null) return edPfrData;
            edPfrData = new EdPfrData
                            {
                                DocumentId = ReadDocumentId(),
                                DocumentDateTime = ReadDocumentDateTime().ToLocalTime(),
                            };
            return edPfrData;
        }

        public override CommonData ReadCommonData()
        {
            var commonDataReader = CreateCommonDataReader();
            return commonDataReader.ReadCommonData();
        }

        private IEdPfrCommonDataReader CreateCommonDataReader()
        {
            // Each name handled here appears in ForegroundElements or BackgroundElements. The
            // switch compares names exactly, and any other name throws ArgumentException.
            switch(formName)
            {
                case "РСВ-2":
                case "РВ-3":
                    return new EdPfrCommonDataReader(formName, elementBunch, ReadEdPfrData(), xpath, xPathValueGetter);
                case "СЗВ-М":
                    return new SzvmEdPfrCommonDataReader(formName, elementBunch, ReadEdPfrData(), xpath, xPathValueGetter);
                case "СЗВ-СТАЖ":
                    return new SzvStagEdPfrCommonDataReader(formName, elementBunch, ReadEdPfrData(), xpath, xPathValueGetter);
                case "СЗВ-КОРР":
                    return new SzvKorrEdPfrCommonDataReader(formName, elementBunch, ReadEdPfrData(), xpath, xPathValueGetter);
                case "СЗВ-ИСХ":
                    return new SzvIshEdPfrCommonDataReader(formName, elementBunch, ReadEdPfrData(), xpath, xPathValueGetter);
                case "ОДВ-1":
                    return new Odv1EdPfrCommonDataReader(formName, elementBunch, ReadEdPfrData(), xpath, xPathValueGetter);
                case "СЗВ-ТД":
                    return new SzvTdEdPfrCommonDataReader(formName, elementBunch, ReadEdPfrData(), xpath, xPathValueGetter);
                default:
                    throw new ArgumentException("Неизвестное имя формы ПФР: " + formName, "formName");
            }
        }

        private Guid ReadDocumentId()
        {
            var documentGuidXpath = xpath.New().AppendLocalName(ServiceInfoXmlElementName).AppendLocalName("GUID");

            try
            {
                // new Guid throws on a null or badly formatted string. Any exception here is
                // wrapped together with the XPath text.
                return new Guid(SafeGetString(elementEdpfr, documentGuidXpath));
            }
            catch(Exception ex)
            {
                throw new IncorrectGuidException(documentGuidXpath.ToString(), ex);
            }
        }

        private DateTime ReadDocumentDateTime()
        {
            var documentDateTimeXpath = xpath.New().AppendLocalName(ServiceInfoXmlElementName).AppendLocalName("ДатаВремя");
            try
            {
                return GetXmlDateTime(elementEdpfr, documentDateTimeXpath);
            }
            catch(Exception ex)
            {
                // Wrapped the same way as in ReadDocumentId, keeping the original exception as the
                // inner exception.
                throw new IncorrectDateTimeException(documentDateTimeXpath.ToString(), ex);
            }
        }

        private XmlElement FirstOrDefaultChild(XmlElement element, string[] childNames, IgnoreCaseComparer comparer)
        {
            // Only direct element children are examined, matched by LocalName, so namespace
            // prefixes do not affect the match.
            return element.Return(e =>
                                  e.ChildNodes.OfType<XmlElement>()
                                   .FirstOrDefault(node => childNames.Contains(node.LocalName, comparer)));
        }
    }
}
