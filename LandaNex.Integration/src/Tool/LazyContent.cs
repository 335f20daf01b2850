/*
 * Calls the content source on the first Get and caches the bytes for later calls.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Tool
{
    internal class LazyContent
    {
        [NotNull]
        private readonly Func<byte[]> contentSource;
        [CanBeNull]
        private byte[] content;

        public LazyContent([NotNull] Func<byte[]> contentSource)
        {
            this.contentSource = contentSource;
        }

        [NotNull]
        public byte[] Get()
        {
            // A null result is not cached, so the source is called again on the next Get.
            return content ?? (content = contentSource());
        }
    }
}
