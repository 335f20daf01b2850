/*
 * An error message in a circulation. Unlike the other documents here, it takes its content type
 * from the caller instead of fixing XML, and it has no content-accessor constructor.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534
{
    public class ErrorMessageDocument : DocumentWithAssignedContentType
    {
        public ErrorMessageDocument(IDC dc, IDocumentContent documentContent, ContentType contentType, DateTime creationTime)
            : base(dc, documentContent, contentType, creationTime)
        {
        }

        [OnlyForNHibernate]
        private ErrorMessageDocument()
        {
        }

        public override string UserType
        {
            get { return "Сообщение об ошибке"; }
        }
    }
}
