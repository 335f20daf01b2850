/*
 * Rewinds a stream to its start when it supports seeking and returns the same stream, so calls can
 * be chained.
 */
using System.IO;
using JetBrains.Annotations;

namespace Kontur.FormsClassification.Core.Tools
{
    public static class StreamExtensions
    {
        [NotNull]
        public static Stream SeekToOrigin([NotNull] this Stream stream)
        {
            if (stream.CanSeek)
                stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }
    }
}
