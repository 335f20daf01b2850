/*
 * Maps an API client document DTO to a core LandaNexDocument; the input and the result are both
 * annotated NotNull.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Converters
{
    public interface IDocumentDTOToLandanexDocumentConverter
    {
        [NotNull]
        LandaNexDocument Convert([NotNull] DocumentDTO dto);
    }
}
