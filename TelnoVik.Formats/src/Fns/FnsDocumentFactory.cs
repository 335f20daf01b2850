/*
 * Gives FnsDocument through TypedDocumentsFactory, passing on the classification provider and
 * adding nothing of its own.
 */
using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Fns
{
    public class FnsDocumentFactory : TypedDocumentsFactory<FnsDocument>
    {
        public FnsDocumentFactory(IClassificationProvider classificationProvider)
            : base(classificationProvider)
        {
        }
    }
}
