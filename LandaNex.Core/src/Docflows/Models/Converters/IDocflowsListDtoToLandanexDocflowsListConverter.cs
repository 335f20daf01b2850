/*
 * Maps an API client docflows list DTO to the core LandaNexDocflowsList model; both sides are
 * annotated non-null.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Converters
{
    public interface IDocflowsListDtoToLandanexDocflowsListConverter
    {
        [NotNull]
        LandaNexDocflowsList Convert([NotNull] DocflowsListDTO dto);
    }
}
