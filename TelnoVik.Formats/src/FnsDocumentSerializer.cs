/*
 * Maps Fns.FnsDocument to and from XML with a root element named fnsDocument. Deserialize reads
 * each named element through the base helpers and passes the results, together with a
 * classification snapshot, to the document constructor. Writing goes through the base Serialize,
 * which looks up each document field in the table returned by GetSerializers.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats
{
    public class FnsDocumentSerializer : AbstractDocumentSerializer<Fns.FnsDocument>
    {
        /// <summary>
        /// The provider is kept for Deserialize, which reads its Snapshot on every call.
        /// </summary>
        public FnsDocumentSerializer(IClassificationProvider classificationProvider)
        {
            this.classificationProvider = classificationProvider;
        }

        /// <summary>
        /// Used by Serialize as the root element name.
        /// </summary>
        protected override string DocumentType
        {
            get { return "fnsDocument"; }
        }

        /// <summary>
        /// Throws ArgumentNullException when no document is given.
        /// </summary>
        public override Fns.FnsDocument Deserialize(XmlDocument document)
        {
            if(document == null)
                throw new ArgumentNullException();

            XmlElement documentElement = document.DocumentElement;
            var formName = StringDeserialize(documentElement, "formName");
            var shortFormName = StringDeserialize(documentElement, "shortFormName");
            var knd = StringDeserialize(documentElement, "knd");
            var prizVidDoc = StringDeserialize(documentElement, "prizVidDoc");
            // An absent reportingPeriod element gives null, and an absent additionalProperties
            // element gives an empty set, while an absent taxPayer raises FormatException.
            var reportingPeriod = DatePeriodDeserialize(documentElement, "reportingPeriod");
            var senderInn = StringDeserialize(documentElement, "senderInn");
            var senderKpp = StringDeserialize(documentElement, "senderKpp");
            var taxPayer = TaxPayerDeserialize(documentElement, "taxPayer");
            var ifnsCode = StringDeserialize(documentElement, "ifnsCode");
            var mriCodeProvidedByForm = BoolDeserialize(documentElement, "mriCodeProvidedByForm");
            var mriCode = StringDeserialize(documentElement, "mriCode");
            var infType = StringDeserialize(documentElement, "infType");
            var kodNo = StringDeserialize(documentElement, "kodNo");
            var additionalProperties = DeserializeAdditionalProperties(documentElement, "additionalProperties");
            // The classification snapshot is read at the moment of each call, and the last
            // constructor argument is passed as 0.
            var result = new Fns.FnsDocument(classificationProvider.Snapshot.ClassificationTrash, formName, shortFormName, knd, prizVidDoc, reportingPeriod,
                                             senderInn, senderKpp, taxPayer, ifnsCode, mriCodeProvidedByForm, mriCode, infType, kodNo, additionalProperties, 0);
            return result;
        }

        /// <summary>
        /// Keys must match the FnsDocument field names exactly, or Serialize throws.
        /// mriCodeProvidedByForm is written through StringSerialize as "True" or "False", which
        /// BoolDeserialize reads back. Values written under gfv and docType are not read by
        /// Deserialize.
        /// </summary>
        protected override Dictionary<string, SerializeDelegate> GetSerializers()
        {
            return new Dictionary<string, SerializeDelegate>
                {
                    {"formName", StringSerialize},
                    {"shortFormName", StringSerialize},
                    {"knd", StringSerialize},
                    {"prizVidDoc", StringSerialize},
                    {"ifnsCode", StringSerialize},
                    {"mriCode", StringSerialize},
                    {"mriCodeProvidedByForm", StringSerialize},
                    {"infType", StringSerialize},
                    {"senderInn", StringSerialize},
                    {"senderKpp", StringSerialize},
                    {"taxPayer", TaxPayerSerialize},
                    {"reportingPeriod", DatePeriodSerialize},
                    {"additionalProperties", SerializeAdditionalProperties},
                    {"gfv", StringSerialize},
                    {"docType", StringSerialize},
                    {"kodNo", StringSerialize},
                };
        }
        readonly IClassificationProvider classificationProvider;
    }
}
