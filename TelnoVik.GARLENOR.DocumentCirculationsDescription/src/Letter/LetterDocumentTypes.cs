/*
 * Declares the letter document types. Body and attachment have Plain1251 content, and confirmation
 * has Plain866 content with the last flag set to true, unlike the other two.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Letter
{
    public class LetterDocumentTypes : DocumentTypes
    {
        public LetterDocumentTypes(DCType dcType)
        {
            Body = new DocumentType(dcType, "body", DocumentContentTypes.Plain1251, false);
            Attachment = new DocumentType(dcType, "attachment", DocumentContentTypes.Plain1251, false);
            Confirmation = new DocumentType(dcType, "confirmation", DocumentContentTypes.Plain866, true);
        }

        public readonly DocumentType Body;
        public readonly DocumentType Attachment;
        public readonly DocumentType Confirmation;
    }
}
