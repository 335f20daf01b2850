/*
 * Holds an archive entry's path, taken from the name argument, together with its bytes in an
 * immutable object. Both are required, and null throws ArgumentNullException.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Compression
{
    public class DecompressedFileInfo
    {
        public DecompressedFileInfo([NotNull] string name, [NotNull] byte[] content)
        {
            RelativePath = name ?? throw new ArgumentNullException(nameof(name));
            Content = content ?? throw new ArgumentNullException(nameof(content));
        }

        [NotNull]
        public string RelativePath { get; }

        [NotNull]
        public byte[] Content { get; }
    }
}
