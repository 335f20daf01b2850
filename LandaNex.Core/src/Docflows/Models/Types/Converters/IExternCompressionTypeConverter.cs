/*
 * Turns a compression type string, which may be null, into an ExternCompressionEnum value.
 */
using JetBrains.Annotations;

using KE.API.TransportObjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.Converters
{
    public interface IExternCompressionTypeConverter
    {
        ExternCompressionEnum ToExternCompression([CanBeNull] string typeString);
    }
}
