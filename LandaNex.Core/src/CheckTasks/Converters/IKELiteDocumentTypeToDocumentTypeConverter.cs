/*
 * Contract turning a LandaNexDocumentType into a document type string, with an IDC as context. The
 * result is marked not null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters
{
    public interface IKELiteDocumentTypeToDocumentTypeConverter
    {
        [NotNull]
        string Convert(LandaNexDocumentType documentType, [NotNull] IDC dc);
    }
}
