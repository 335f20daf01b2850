/*
 * Reads file content as bytes, or as text decoded with a given encoding, using Constant.bufferSize
 * unless another buffer size is passed.
 */
namespace LandaNex.Common.Tools.IO
{
    using System.Text;

    using JetBrains.Annotations;

    public interface IFileReader
    {
        [NotNull]
        byte[] GetContent(
            [NotNull] IFile file, 
            int bufferSize = Constant.bufferSize);

        [NotNull]
        string GetContent([NotNull] IFile file, [NotNull] Encoding encoding, int bufferSize = Constant.bufferSize);
    }
}
