/*
 * Writes bytes, or text encoded with a given encoding, to a file, with Constant.bufferSize as the
 * default buffer. WriteMode has exactly two values, Append and Rewrite, and Append, as the zero
 * value, is the default.
 */
namespace LandaNex.Common.Tools.IO
{
    using System.Text;

    using JetBrains.Annotations;

    public interface IFileWriter
    {
        void WriteContent(
            [NotNull] IFile file,
            [NotNull] byte[] content,
            WriteMode writeMode,
            int bufferSize = Constant.bufferSize);

        void WriteContent(
            [NotNull] IFile file,
            [NotNull] string content,
            [NotNull] Encoding encoding,
            WriteMode writeMode,
            int bufferSize = Constant.bufferSize);
    }

    public enum WriteMode
    {
        Append,
        Rewrite
    }
}
