/*
 * Gives FssDocument through TypedDocumentsFactory, passing on the classification provider and
 * adding nothing of its own.
 */
using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Fss
{
    public class FssDocumentsFactory : TypedDocumentsFactory<FssDocument>
    {
        public FssDocumentsFactory(IClassificationProvider classificationProvider)
            : base(classificationProvider)
        {
        }
    }
}
