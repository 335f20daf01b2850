/*
 * Converts a docflow DTO from the API client into the core LandaNexDocflow model; the result is
 * annotated NotNull.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Converters
{
    public interface IDocflowDTOToLandanexDocflowConverter
    {
        [NotNull]
        LandaNexDocflow Convert([NotNull] DocflowDTO dto);
    }
}
