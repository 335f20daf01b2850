/*
 * A stored XML notice that a document in a stat-report circulation was received, linked to that
 * document through ParentDocument. Both constructors name the file with the same constant.
 * Circulation lookups match these notices by the parent's Id or by its runtime type.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public class StatReportDeliveryNotificationDocument : Document, IDeliveryNotificationDocument
    {
        public StatReportDeliveryNotificationDocument([NotNull] IDC dc,
            [NotNull] IDocumentContent documentContent,
            [NotNull] IDocument parentDocument,
            DateTime creationTime)
            : base(dc, documentContent, creationTime, fileName)
        {
            ParentDocument = parentDocument;
        }

        internal StatReportDeliveryNotificationDocument([NotNull] IDC dc,
            [NotNull] IContentAccessor<Guid, IDocumentContent> contentAccessor,
            [NotNull] IDocument parentDocument,
            DateTime creationTime)
            : base(dc, contentAccessor, creationTime, fileName)
        {
            ParentDocument = parentDocument;
        }

        [OnlyForNHibernate]
        private StatReportDeliveryNotificationDocument() { }

        public override string UserType { get { return "Извещения о получении документов"; } }

        public override string Description
        {
            get
            {
                // There are three cases. With no parent it returns the generic text; with a
                // StatReportDocument parent it returns the report-specific text. Any other parent
                // has its UserType appended in parentheses, so a date-confirmation parent yields
                // "Извещение о получении (Подтверждение даты отправки)".
                return ParentDocument == null ?
                    "Извещение о получении" :
                    (ParentDocument is StatReportDocument ?
                    "Извещение о получении отчета" :
                    "Извещение о получении (" + ParentDocument.UserType + ")");
            }
        }

        protected override ContentType GetContentType()
        {
            return ContentType.Xml;
        }

        /// <summary>
        /// Because it is const, it can be used in the base-constructor calls above.
        /// </summary>
        private const string fileName = "извещениеОПолучении.xml";
    }
}
