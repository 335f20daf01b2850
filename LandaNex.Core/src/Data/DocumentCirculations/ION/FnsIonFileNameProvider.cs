/*
 * Builds the file name for an ION document from its user type, the request's INN/KPP, request date
 * and file id, plus an extension derived from its content type.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    internal class FnsIonFileNameProvider
    {
        public FnsIonFileNameProvider(IDocument document)
        {
            this.document = document;
        }

        public string GetFilename()
        {
            return document.UserType + " ИОН_" + GetId() + "." + GetExtension();
        }

        public string GetExtension()
        {
            // Falls back to txt when the content type has no known extension.
            return ContentTypeConverter.FindExtension(document.ContentType) ?? "txt";
        }

        private string GetId()
        {
            // The cast fails unless the document's circulation is an FnsIonDC. The date is written
            // as day, month and four-digit year separated by dots.
            var request = ((FnsIonDC)document.DC).GetRequest();
            return string.Format("{0}_{1}_{2}", request.GetInnKpp(), request.RequestDate.ToString("dd.MM.yyyy"), request.FileId);
        }

        private readonly IDocument document;
    }
}
