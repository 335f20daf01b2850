/*
 * Contract mapping the API client's CheckDocumentDTO onto the internal LandaNexCheckDocument
 * model, non-null in and out.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;


namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models.Converters
{
    public interface ICheckDocumentDTOToLandaNexCheckDocumentConverter
    {
        [NotNull]
        LandaNexCheckDocument Convert([NotNull] CheckDocumentDTO checkDocumentDTO);
    }
}
