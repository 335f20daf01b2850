/*
 * Chooses a LandaNexSignatureType from a docflow kind and a nullable type string. Because DCType
 * is also passed, the result can depend on the docflow kind as well as on the string.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.Converters
{
    public interface ISignatureTypeConverter
    {
        [NotNull]
        LandaNexSignatureType ToLandaNexSignatureType(DCType dcType, [CanBeNull] string typeString);
    }
}
