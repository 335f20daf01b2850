/*
 * Internal DocumentType variant that clears IsToBeShown after the base constructor has run and is
 * otherwise the same.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription
{
    class NotShownDocumentType : DocumentType
    {
        public NotShownDocumentType(DCType dcType, string name, DocumentContentType defaultContentType, bool isOpen)
            : base(dcType, name, defaultContentType, isOpen)
        {
            IsToBeShown = false;
        }
    }
}
