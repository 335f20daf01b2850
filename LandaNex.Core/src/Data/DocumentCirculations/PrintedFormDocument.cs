/*
 * A printed form linked to a parent document. Its preparation status gates printing and exporting,
 * and it also selects the description text.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.PrintTasks;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class PrintedFormDocument : DocumentWithAssignedContentType, IPrintedFormDocument
    {
        public PrintedFormDocument([NotNull] IDC dc, IDocument parentDocument, [NotNull] IDocumentContent documentContent, ContentType contentType, DateTime creationTime, PrintFormStatus status)
            : base(dc, documentContent, contentType, creationTime, null)
        {
            Status = status;
            ParentDocument = parentDocument;
        }

        /// <summary>
        /// Empty because NHibernate creates the object first and then fills in its state.
        /// </summary>
        [OnlyForNHibernate]
        protected PrintedFormDocument()
        {
        }

        /// <summary>
        /// Both flags also need the base conditions, so a finished form is printable only if the
        /// base class allows it.
        /// </summary>
        public override bool IsPrintable => IsDone && base.IsPrintable;

        public override string Description => GetDescription(Status);

        public override bool IsExportable => IsDone && base.IsExportable;

        public override string UserType => "Печатная форма";

        [Obsolete("jsmith. Inline")]
        public static System.Text.Encoding HtmlEncoding => PrintedFormConstant.Html.ContentEncoding;

        public PrintFormStatus Status { get; private set; }

        private string GetDescription(PrintFormStatus status)
        {
            // Preparing and Done have their own texts. Every other enum value gets the
            // preparation-error suffix.
            switch(status)
            {
            case PrintFormStatus.Preparing:
                return UserType + " - подготавливается";
            case PrintFormStatus.Done:
                return UserType;
            default:
                return UserType + " - ошибка при подготовке";
            }
        }

        private bool IsDone => Status == PrintFormStatus.Done;
    }
}
