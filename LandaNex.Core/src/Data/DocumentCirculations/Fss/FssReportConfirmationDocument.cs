/*
 * Document that confirms the send date of an FSS report, with its content typed as UTF-8 plain
 * text. It declares no FSS-specific interface of its own, and its private parameterless
 * constructor is marked for NHibernate only.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss
{
    using System;

    using JetBrains.Annotations;

    using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

    public class FssReportConfirmationDocument : Document
    {
        public FssReportConfirmationDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime)
            : base(dc, documentContent, creationTime)
        {
        }

        [OnlyForNHibernate]
        private FssReportConfirmationDocument()
        {
        }

        public override string UserType { get { return "Подтверждение даты отправки"; } }

        protected override ContentType GetContentType()
        {
            return DocumentCirculations.ContentType.PlainUTF8;
        }
    }
}
