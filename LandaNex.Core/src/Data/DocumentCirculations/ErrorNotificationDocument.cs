/*
 * Error notification document that keeps the content type passed to its constructor, except that
 * Unknown is reported as PlainUTF8.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class ErrorNotificationDocument : DocumentWithAssignedContentType
    {
        public ErrorNotificationDocument(IDC dc, IDocumentContent documentContent, ContentType contentType, DateTime creationTime)
            : base(dc, documentContent, contentType, creationTime)
        {
        }

        /// <summary>
        /// The base result decides first and only Unknown is replaced, so an explicit type such as
        /// Plain1251 passes through unchanged.
        /// </summary>
        protected override ContentType GetContentType()
        {
            var contentType = base.GetContentType();
            return contentType == ContentType.Unknown ? ContentType.PlainUTF8 : contentType;
        }

        [OnlyForNHibernate]
        // ReSharper disable once UnusedMember.Local
        private ErrorNotificationDocument()
        {
        }

        public override string UserType => "Сообщение об ошибке";
    }
}
