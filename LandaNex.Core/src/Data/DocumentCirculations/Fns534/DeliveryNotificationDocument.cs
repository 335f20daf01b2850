/*
 * A delivery notice with XML content, linked to the parent document it acknowledges. Description
 * picks its wording from the parent's type: a report, an ION request, no parent, or any other
 * parent. When content fields are initialized, the content is parsed to fill the receive time and
 * to set the file name from the parsed file id.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534
{
    public class DeliveryNotificationDocument : Document, IDeliveryNotificationDocument
    {
        public DeliveryNotificationDocument(IDC dc, IDocumentContent documentContent, IDocument parentDocument, DateTime creationTime)
            : base(dc, documentContent, creationTime)
        {
            ParentDocument = parentDocument;
        }

        public DeliveryNotificationDocument(IDC dc, IContentAccessor<Guid, IDocumentContent> contentAccessor, IDocument parentDocument, DateTime creationTime)
            : base(dc, contentAccessor, creationTime)
        {
            ParentDocument = parentDocument;
        }

        [OnlyForNHibernate]
        private DeliveryNotificationDocument()
        {
        }

        public override string UserType => "Извещения о получении документов";

        /// <summary>
        /// The checks run in order. A Report parent gets the report wording first. A null parent
        /// fails both type tests and gets the plain text. Any other parent has its UserType
        /// appended in parentheses.
        /// </summary>
        public override string Description => ParentDocument is Core.Data.MNSReport.Report
                                                  ? "Извещение о получении отчета"
                                                  : ParentDocument is Core.Data.DocumentCirculations.ION.FnsIonRequestDocument
                                                        ? "Извещение о получении запроса"
                                                        : ParentDocument == null
                                                              ? "Извещение о получении"
                                                              : "Извещение о получении (" + ParentDocument.UserType + ")";

        public DateTime? ReceiveDateTime => receiveDateTime;

        protected override ContentType GetContentType()
        {
            return Data.DocumentCirculations.ContentType.Xml;
        }

        protected override void InitFields(IDataWithSize data)
        {
            base.InitFields(data);
            // Base initialization runs first. The content is then parsed here for the time and
            // again in GetFileName, since each creates its own parser.
            var parser = new DeliveryNotificationContentParser(data);
            receiveDateTime = parser.ReceiveDateTime;
            SetFileName(GetFileName(data));
        }

        private string GetFileName(IData content)
        {
            var parser = new DeliveryNotificationContentParser(content);
            // With no parsed file id the name is null. For an id X the name is X.xml.
            return parser.IdFile == null ? null : parser.IdFile + ".xml";
        }

        private DateTime? receiveDateTime;
    }
}
