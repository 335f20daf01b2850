using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Stat
{
    /// <summary>
    /// Uses the "stat" scenario, so statistics forms are looked for first.
    /// </summary>
    public class StatDocumentFactory : TypedDocumentsFactory<StatDocument>
    {
        public StatDocumentFactory(IClassificationProvider classificationProvider)
            : base(classificationProvider, "stat")
        {
        }
    }
}
