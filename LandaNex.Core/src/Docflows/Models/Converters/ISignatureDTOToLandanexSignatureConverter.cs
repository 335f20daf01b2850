/*
 * Maps an API client signature DTO to a core LandaNexSignature; the input and the result are both
 * annotated NotNull.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Converters
{
    public interface ISignatureDTOToLandanexSignatureConverter
    {
        [NotNull]
        LandaNexSignature Convert([NotNull] SignatureDTO dto);
    }
}
