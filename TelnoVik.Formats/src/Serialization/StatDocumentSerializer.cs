/*
 * Maps a StatDocument to and from XML by element name on top of AbstractDocumentSerializer, adding
 * its own reader and writer for the report type enum. Deserialize reads each field from a child of
 * the root element and hands them to the StatDocument constructor, which may still change some of
 * them. GetSerializers pairs the element names with write routines. The report type is stored as
 * lower-case text, and the two private methods convert it in each direction.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TelnoVik.Formats.Stat;

namespace TelnoVik.Formats.Serialization
{
    public class StatDocumentSerializer : AbstractDocumentSerializer<StatDocument>
    {
        #region AbstractDocumentSerializer Members

        protected override string DocumentType
        {
            get { return "statDocument"; }
        }

        public override StatDocument Deserialize(XmlDocument document)
        {
            if (document == null)
                throw new ArgumentNullException();
            XmlElement documentElement = document.DocumentElement;
            var formName = StringDeserialize(documentElement, "formName");
            var shortFormName = StringDeserialize(documentElement, "shortFormName");
            var periodCode = IntDeserialize(documentElement, "periodCode");
            var periodCodeString = StringDeserialize(documentElement, "periodCodeString");
            var periodDescription = StringDeserialize(documentElement, "periodDescription");
            var reportingPeriod = DatePeriodDeserialize(documentElement, "reportingPeriod");
            var okpo = StringDeserialize(documentElement, "okpo");
            var okud = StringDeserialize(documentElement, "okud");
            var idf = StringDeserialize(documentElement, "idf");
            var idp = StringDeserialize(documentElement, "idp");
            var reportType = StatReportTypeDeserialize(documentElement, "reportType");
            var fileName = StringDeserialize(documentElement, "fileName");
            // gfv is passed on as read; when it is 0 the StatDocument constructor looks for a Gfv
            // entry among the additional properties instead.
            var gfv = IntDeserialize(documentElement, "gfv");
            // Дополнительные свойства
            var additionalProperties = DeserializeAdditionalProperties(documentElement, "additionalProperties");
            return new StatDocument(formName, shortFormName, periodCode, periodCodeString, reportingPeriod,
                                    periodDescription,
                                    okpo, okud, idf, idp, reportType, fileName, additionalProperties, gfv);
        }

        protected override Dictionary<string, SerializeDelegate> GetSerializers()
        {
            return new Dictionary<string, SerializeDelegate>
                {
                    {"formName", StringSerialize},
                    {"shortFormName", StringSerialize},
                    {"periodCode", IntSerialize},
                    {"periodCodeString", StringSerialize},
                    {"reportingPeriod", DatePeriodSerialize},
                    {"periodDescription", StringSerialize},
                    {"okpo", StringSerialize},
                    {"okud", StringSerialize},
                    {"idf", StringSerialize},
                    {"idp", StringSerialize},
                    {"reportType", StatReportTypeSerialize},
                    {"fileName", StringSerialize},
                    {"additionalProperties", SerializeAdditionalProperties},
                    {"gfv", StringSerialize},
                    {"docType", StringSerialize},
                };
        }

        #endregion

        /// <summary>
        /// Looks up the element named s and maps its text, lower-cased, to a StatDocumentType. A
        /// missing element or unrecognised text yields Unknown rather than an error. Any exception
        /// raised on the way is wrapped in a FormatException that names the field. Example: text
        /// Bunch becomes bunch and maps to Bunch.
        /// </summary>
        private StatDocumentType StatReportTypeDeserialize(XmlElement documentElement, string s)
        {
            try
            {
                var typeElement = FindXmlElementByTagName(documentElement, s);
                if (typeElement == null)
                    return StatDocumentType.Unknown;

                switch (typeElement.InnerText.ToLower())
                {
                    case "report":
                        return StatDocumentType.Report;
                    case "draft":
                        return StatDocumentType.Draft;
                    // Both spellings read back as Bunch, but the writer below only ever emits
                    // bunch.
                    case "otchets":
                    case "bunch":
                        return StatDocumentType.Bunch;
                    default:
                        return StatDocumentType.Unknown;
                }
            }
            catch (Exception ex)
            {
                throw new FormatException(string.Format("Ошибка при попытке распарсить поле '{0}'.", s), ex);
            }
        }

        /// <summary>
        /// Writes the enum as a child element holding its lower-case name, so each of the four
        /// named values reads back to itself through StatReportTypeDeserialize. Unknown is written
        /// as unknown, which the reader's default branch turns back into Unknown.
        /// </summary>
        private void StatReportTypeSerialize(XmlElement targetDocument, string fieldName, object fieldValue)
        {
            // A null value writes nothing, so a later read finds no element and returns Unknown.
            if (fieldValue == null)
                return;
            var element = targetDocument.OwnerDocument.CreateElement(fieldName);
            // Any value that is not a StatDocumentType stops the write with an
            // ApplicationException; the element created just above is then never appended.
            if (!(fieldValue is StatDocumentType))
                throw new ApplicationException("Несоответсвие типа сериализуемого объекта типу сериализатора.");
            var type = (StatDocumentType)fieldValue;
            string typeString;
            switch (type)
            {
                case StatDocumentType.Report:
                    typeString = "report";
                    break;
                case StatDocumentType.Draft:
                    typeString = "draft";
                    break;
                case StatDocumentType.Bunch:
                    typeString = "bunch";
                    break;
                case StatDocumentType.Unknown:
                    typeString = "unknown";
                    break;
                // An integer cast to StatDocumentType outside the four named values lands here and
                // aborts the write.
                default:
                    throw new ApplicationException("Неизвестный тип документа статистики.");
            }
            element.InnerText = typeString;
            targetDocument.AppendChild(element);
        }
    }
}
