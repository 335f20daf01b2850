/*
 * Finds zip bytes inside content and returns them as IDataWithSize or null.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Compression
{
    public interface IZipBytesFinder
    {
        [CanBeNull]
        IDataWithSize FindIn([NotNull] IDataWithSize content);
    }
}
