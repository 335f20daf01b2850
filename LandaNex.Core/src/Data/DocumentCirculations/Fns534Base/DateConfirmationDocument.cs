/*
 * Wraps a send-date confirmation as an XML document and hands out a parser over its stored
 * content.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base
{
    public class DateConfirmationDocument : Document
    {
        public DateConfirmationDocument(IDC dc, IDocumentContent documentContent, DateTime creationTime)
            : base(dc, documentContent, creationTime, null)
        {
        }

        public DateConfirmationDocument(IDC dc, IContentAccessor<Guid, IDocumentContent> contentAccessor, DateTime creationTime)
            : base(dc, contentAccessor, creationTime, null)
        {
        }

        [OnlyForNHibernate]
        private DateConfirmationDocument() { }

        [NotNull]
        public IReportDateConfirmationContentParser GetContentParser()
        {
            // A new parser is built on every call, so its parse-once caching holds only per
            // returned instance; callers that read several values should keep one parser.
            return new DateConfirmationContentParser(GetDocumentContent().GetData());
        }

        protected override ContentType GetContentType()
        {
            // Xml matches the way the parser reads the content, as an XPath document.
            return ContentType.Xml;
        }

        public override string UserType => @"Подтверждение даты отправки";
    }
}
