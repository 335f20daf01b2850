/*
 * Extracts the API client's DocflowType for a DC; both the DC and the result are annotated
 * non-null.
 */
using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending
{
    public interface IPfrDecryptedDocflowTypeProvider
    {
        [NotNull]
        DocflowType ExtractFrom([NotNull] IDC dc);
    }
}
