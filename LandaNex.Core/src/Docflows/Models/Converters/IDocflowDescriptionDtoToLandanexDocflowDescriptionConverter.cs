/*
 * Maps an API client docflow description DTO to the core LandaNexDocflowDescription model; both
 * input and output are annotated NotNull.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Converters
{
    public interface IDocflowDescriptionDtoToLandanexDocflowDescriptionConverter
    {
        [NotNull]
        LandaNexDocflowDescription Convert([NotNull] DocflowDescriptionDTO dto);
    }
}
