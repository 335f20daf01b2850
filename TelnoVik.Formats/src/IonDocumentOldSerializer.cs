/*
 * Maps Ion.IonDocumentOld to and from XML with a root element named IonDocument. Deserialize reads
 * typed values through the base helpers and passes them with the classification provider to the
 * document constructor. GetSerializers writes most scalar fields as plain text through
 * StringSerialize.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats
{
    public class IonDocumentOldSerializer : AbstractDocumentSerializer<Ion.IonDocumentOld>
    {
        /// <summary>
        /// The provider is handed unchanged to each document that Deserialize creates.
        /// </summary>
        public IonDocumentOldSerializer(IClassificationProvider classificationProvider)
        {
            this.classificationProvider = classificationProvider;
        }

        protected override string DocumentType
        {
            get { return "IonDocument"; }
        }

        /// <summary>
        /// Throws ArgumentNullException naming document when it is null.
        /// </summary>
        public override Ion.IonDocumentOld Deserialize(XmlDocument document)
        {
            if(document == null)
                throw new ArgumentNullException("document");

            XmlElement documentElement = document.DocumentElement;
            var serviceId = IntDeserialize(documentElement, "serviceId");
            var serviceDescription = StringDeserialize(documentElement, "serviceDescription");
            var period = DatePeriodDeserialize(documentElement, "period");
            var ifnsCode = StringDeserialize(documentElement, "ifnsCode");
            var taxPayer = TaxPayerDeserialize(documentElement, "taxPayer");
            var sender = TaxPayerDeserialize(documentElement, "sender");
            var responseFormat = StringDeserialize(documentElement, "responseFormat");
            // The Guid constructor parses the text directly, so a malformed identifier raises its
            // own exception without the field-named wrapper.
            var fileId = new Guid(StringDeserialize(documentElement, "fileId"));
            // The date text goes through StringDeserialize and then ParseDateTime, so it must be
            // readable under ru-RU.
            var createDate = ParseDateTime(StringDeserialize(documentElement, "createDate"));
            return new Ion.IonDocumentOld(classificationProvider, serviceId, serviceDescription, period, ifnsCode, taxPayer, sender, responseFormat, fileId, createDate);
        }

        /// <summary>
        /// serviceId and createDate are written with ToString. An int reads back through
        /// IntDeserialize. A DateTime follows the current thread culture when written but is parsed
        /// with ru-RU when read.
        /// </summary>
        protected override Dictionary<string, SerializeDelegate> GetSerializers()
        {
            var res = new Dictionary<string, SerializeDelegate>();
            res.Add("serviceId", StringSerialize);
            res.Add("serviceDescription", StringSerialize);
            res.Add("period", DatePeriodSerialize);
            res.Add("ifnsCode", StringSerialize);
            res.Add("taxPayer", TaxPayerSerialize);
            res.Add("sender", TaxPayerSerialize);
            res.Add("responseFormat", StringSerialize);
            res.Add("fileId", StringSerialize);
            res.Add("createDate", StringSerialize);
            return res;
        }

        readonly IClassificationProvider classificationProvider;
    }
}
