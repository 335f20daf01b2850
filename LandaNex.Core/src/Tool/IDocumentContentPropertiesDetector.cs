/*
 * Answers two yes/no questions about a non-null IDocumentContent: whether it has a blob location
 * and whether it has a displayable size.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public interface IDocumentContentPropertiesDetector
    {
        bool HasBlobLocation([NotNull] IDocumentContent documentContent);
        bool HasDisplayableSize([NotNull] IDocumentContent documentContent);
    }
}
