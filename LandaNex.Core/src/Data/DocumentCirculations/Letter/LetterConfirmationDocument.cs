/*
 * Confirmation-of-sending document in a letter circulation. It adds only a fixed user-facing type
 * name and reports its content type as Plain866 whatever its bytes are.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter
{
    public class LetterConfirmationDocument : Document
    {
        public LetterConfirmationDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime)
            : base(dc, documentContent, creationTime)
        {
        }

        [OnlyForNHibernate]
        private LetterConfirmationDocument()
        {
        }

        public override string UserType
        {
            get { return "Подтверждение отправки"; }
        }

        protected override ContentType GetContentType()
        {
            // Fixed here, not detected from the content.
            return ContentType.Plain866;
        }
    }
}
