/*
 * Declares producing a non-null DocumentViewInformation for a given non-null document.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.DocumentView
{
    public interface IDocumentViewInformationCreator
    {
        [NotNull]
        DocumentViewInformation CreateFor([NotNull] IDocument document);
    }
}
