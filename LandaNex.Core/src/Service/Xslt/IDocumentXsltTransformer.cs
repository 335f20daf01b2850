using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt
{
    /// <summary>
    /// Умеет преобразовывать отчет в вид, пригодный для печати.
    /// Для этого применяется таблица стилей, ассоциированная с данным типом отчета.
    /// </summary>
    public interface IDocumentXsltTransformer
    {
        /// <summary>
        /// May return null, so callers must handle a document that produced no printable text.
        /// </summary>
        [CanBeNull]
        string Transform([NotNull] IDocument document, [NotNull] IDocumentXsltInfo documentXsltInfo);
    }
}
