/*
 * Maps a PfrDocument to and from XML by element name, using the read and write helpers of
 * AbstractDocumentSerializer. Deserialize pulls each field from a child of the root element and
 * passes them all to the PfrDocument constructor. GetSerializers returns the table that pairs
 * element names with write routines. Element names in both methods have to match for a field to
 * survive a round trip.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TelnoVik.Formats.Pfr;

namespace TelnoVik.Formats
{
    public class PfrDocumentSerializer : AbstractDocumentSerializer<PfrDocument>
    {
        protected override string DocumentType
        {
            get { return "pfrDocument"; }
        }

        public override PfrDocument Deserialize(XmlDocument document)
        {
            // A null document is rejected before DocumentElement is touched; the exception carries
            // no parameter name.
            if (document == null)
                throw new ArgumentNullException();
            XmlElement documentElement = document.DocumentElement;
            string fileName = StringDeserialize(documentElement, "fileName");
            string formName = StringDeserialize(documentElement, "formName");
            // Only bunchNumber is read as an int; apart from the period, every other field is read
            // as a string.
            int bunchNumber = IntDeserialize(documentElement, "bunchNumber");
            var reporingPeriod = DatePeriodDeserialize(documentElement, "reportingPeriod");
            string regNumber = StringDeserialize(documentElement, "regNumber");
            string correctionType = StringDeserialize(documentElement, "correctionType");
            string formType = StringDeserialize(documentElement, "formType");
            // Свойства оболочки
            var additionalProperties = DeserializeAdditionalProperties(documentElement, "additionalProperties");
            // Свойства отчёта
            string orgName = StringDeserialize(documentElement, "orgName");
            string inn = StringDeserialize(documentElement, "inn");
            // Свойства документа
            string kpp = StringDeserialize(documentElement, "kpp");
            // The constructor takes additionalProperties before a fixed 0 and the report fields,
            // an order that differs from the reads above. Arguments therefore have to be matched
            // by position in the call, not by the order of the lines.
            return new PfrDocument(fileName, formName, bunchNumber, reporingPeriod, regNumber, correctionType, formType, additionalProperties, 0, orgName, inn, kpp);
        }

        protected override Dictionary<string, SerializeDelegate> GetSerializers()
        {
            return new Dictionary<string, SerializeDelegate>
                {
                    {"fileName", StringSerialize},
                    {"formName", StringSerialize},
                    {"bunchNumber", StringSerialize},
                    {"reportingPeriod", DatePeriodSerialize},
                    {"regNumber", StringSerialize},
                    {"correctionType", StringSerialize},
                    {"formType", StringSerialize},
                    {"format", StringSerialize},
                    {"additionalProperties", SerializeAdditionalProperties},
                    {"gfv", StringSerialize},
                    {"docType", StringSerialize},
                    // Свойства отчёта
                    {"orgName", StringSerialize},
                    {"inn", StringSerialize},
                    // Свойства документа
                    {"kpp", StringSerialize},
                };
        }
    }
}
