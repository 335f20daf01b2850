using System;

using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Ion
{
    /// <summary>
    /// Reads an information-service request and gives it in the older model.
    /// </summary>
    public class IonDocumentOldFactory : TypedDocumentsFactory<IonDocumentOld>
    {
        private readonly IClassificationProvider classificationProvider;

        public IonDocumentOldFactory(IClassificationProvider classificationProvider)
            : base(classificationProvider)
        {
            this.classificationProvider = classificationProvider;
        }

        /// <summary>
        /// The older model needs the file id as a Guid; a request without one is a format error.
        /// </summary>
        protected override IonDocumentOld Convert(IDocument document)
        {
            var ionDocument = document as IonDocument;
            if (ionDocument == null)
                return null;
            Guid fileId;
            if (!Guid.TryParse(ionDocument.FileId, out fileId))
                throw new DocumentFormatException("Неверный формат документа. Не указан идентификатор файла запроса.");
            return new IonDocumentOld(classificationProvider, ionDocument.ServiceId, ionDocument.ServiceDescription,
                ionDocument.Period, ionDocument.IfnsCode, ionDocument.TaxPayer, ionDocument.Sender,
                ionDocument.ResponseFormat, fileId, ionDocument.CreateDate);
        }
    }
}
