/*
 * Exporter with Init, Export for a non-null document, and ExportIfNotNull, which also accepts a
 * null document.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport
{
    public interface IDocumentExporter
    {
        void Init();
        void Export([NotNull] IDocument document);
        void ExportIfNotNull([CanBeNull] IDocument document);
    }
}
