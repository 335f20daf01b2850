/*
 * Exposes a settable current directory that must never be null.
 */
namespace LandaNex.Common.Tools.IO
{
    using JetBrains.Annotations;

    public interface IFileSystem
    {
        [NotNull]
        IDirectory CurrentDirectory { get; set; }
    }
}
