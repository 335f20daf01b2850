/*
 * Gives IonDocument through TypedDocumentsFactory, passing on the classification provider and
 * adding nothing of its own.
 */
using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Ion
{
    public class IonDocumentFactory : TypedDocumentsFactory<IonDocument>
    {
        public IonDocumentFactory(IClassificationProvider classificationProvider)
            : base(classificationProvider)
        {
        }
    }
}
