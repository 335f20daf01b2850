/*
 * Maps an API client docflow state description DTO to the core LandaNexDocflowStateDescription;
 * both sides are annotated NotNull.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Converters
{
    public interface IDocflowStateDescriptionDtoToLandanexDocflowStateDescriptionConverter
    {
        [NotNull]
        LandaNexDocflowStateDescription Convert([NotNull] DocflowStateDescriptionDTO dto);
    }
}
