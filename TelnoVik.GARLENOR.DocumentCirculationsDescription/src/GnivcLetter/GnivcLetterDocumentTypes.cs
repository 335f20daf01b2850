/*
 * Lists the four document kinds of the GNIVC letter circulation, each bound to the given DCType: a
 * closed Plain1251 letter, a closed Doc attachment, an open Plain1251 description and an open
 * Plain1251 confirmation.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.GnivcLetter
{
    public class GnivcLetterDocumentTypes : DocumentTypes
    {
        public GnivcLetterDocumentTypes(DCType dcType)
        {
            this.letter = new DocumentType(dcType, "letter", DocumentContentTypes.Plain1251, false);
            this.attachment = new DocumentType(dcType, "attachment", DocumentContentTypes.Doc, false);
            // Created as a NotShownDocumentType, so its IsToBeShown is false, yet it is exposed
            // through the base DocumentType like the others.
            this.description = new NotShownDocumentType(dcType, "description", DocumentContentTypes.Plain1251, true);
            this.confirmation = new DocumentType(dcType, "confirmation", DocumentContentTypes.Plain1251, isOpen: true);
        }

        public DocumentType Letter { get { return letter; } }
        public DocumentType Attachment { get { return attachment; } }
        public DocumentType Description { get { return description; } }
        public DocumentType Confirmation { get { return confirmation; } }

        private readonly DocumentType letter;
        private readonly DocumentType attachment;
        private readonly DocumentType description;
        private readonly DocumentType confirmation;
    }
}
