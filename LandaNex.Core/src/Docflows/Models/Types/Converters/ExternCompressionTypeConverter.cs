/*
 * Translates a compression identifier string from CompressionType into the matching
 * ExternCompressionEnum member by exact ordinal string comparison.
 */
using System;

using KE.API.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.Converters
{
    public class ExternCompressionTypeConverter : IExternCompressionTypeConverter
    {
        public ExternCompressionEnum ToExternCompression(string typeString)
        {
            if (typeString == CompressionType.None)
                return ExternCompressionEnum.None;
            if (typeString == CompressionType.PkZip)
                return ExternCompressionEnum.PKZip;
            if (typeString == CompressionType.Gzip)
                return ExternCompressionEnum.GZip;
            // Any other string ends here, null included; a null value appears as empty text in the
            // message.
            throw new ArgumentException("Неизвестный тип сжатия '" + typeString + "'", nameof(typeString));
        }
    }
}
