/*
 * Names the compression type of non-null content as a string, which is declared non-null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Compression
{
    public interface ICompressionDetector
    {
        [NotNull]
        string GetCompressionType([NotNull] IDataWithSize content);
    }
}
