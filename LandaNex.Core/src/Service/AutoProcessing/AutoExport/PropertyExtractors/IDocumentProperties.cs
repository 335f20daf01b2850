using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    /// <summary>
    ///     Предоставляет доступ к значениям свойств документа
    /// </summary>
    public interface IDocumentProperties
    {
        /// <summary>
        /// Returns the document circulation type of the given document.
        /// </summary>
        DCType GetDCType([NotNull] IDocument document);
        /// <summary>
        /// Returns the type name of the given document.
        /// </summary>
        string GetDocumentType([NotNull] IDocument document);

        /// <summary>
        ///     Реализует доступ к свойству документа <paramref name="property" />
        /// </summary>
        object GetValue([NotNull] IDocument document, [NotNull] string property);
    }
}
