/*
 * Maps an IonDocument to and from XML through the helpers of AbstractDocumentSerializer.
 * Deserialize reads several values from children of the root element and builds the document from
 * them: the reporting period, the two codes, three taxpayer blocks and the additional properties.
 * GetSerializers pairs the same element names with write routines, so a name changed in one method
 * has to change in the other. The classification provider passed in is consulted on every
 * Deserialize call.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Kontur.FormsClassification.Core;
using TelnoVik.Formats.Ion;

namespace TelnoVik.Formats
{
    public class IonDocumentSerializer : AbstractDocumentSerializer<IonDocument>
    {
        private readonly IClassificationProvider classificationProvider;

        public IonDocumentSerializer(IClassificationProvider classificationProvider)
        {
            this.classificationProvider = classificationProvider;
        }

        protected override string DocumentType
        {
            get { return "IonDocument"; }
        }

        public override IonDocument Deserialize(XmlDocument document)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            XmlElement documentElement = document.DocumentElement;
            var reportingPeriod = DatePeriodDeserialize(documentElement, "period");
            var ifnsCode = StringDeserialize(documentElement, "ifnsCode");
            var mriCode = StringDeserialize(documentElement, "mriCode");
            var taxPayer = TaxPayerDeserialize(documentElement, "taxPayer");
            var senderPost = TaxPayerDeserialize(documentElement, "sender");
            var senderInside = TaxPayerDeserialize(documentElement, "senderInside");
            // Дополнительные свойства
            var additionalProperties = DeserializeAdditionalProperties(documentElement, "additionalProperties");
            // ClassificationTrash is taken from the provider's Snapshot at the time of each call,
            // and the last two constructor arguments are fixed at 0 and null rather than read from
            // the XML.
            return new IonDocument(classificationProvider.Snapshot.ClassificationTrash, reportingPeriod, ifnsCode, mriCode, taxPayer, senderPost, senderInside, additionalProperties, 0, null);
        }

        protected override Dictionary<string, SerializeDelegate> GetSerializers()
        {
            var serializers = new Dictionary<string, SerializeDelegate>();
            serializers.Add("period", DatePeriodSerialize);
            serializers.Add("ifnsCode", StringSerialize);
            serializers.Add("mriCode", StringSerialize);
            serializers.Add("taxPayer", TaxPayerSerialize);
            serializers.Add("sender", TaxPayerSerialize);
            serializers.Add("senderInside", TaxPayerSerialize);

            serializers.Add("additionalProperties", SerializeAdditionalProperties);
            return serializers;
        }
    }
}
