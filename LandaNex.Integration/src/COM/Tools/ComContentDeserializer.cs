/*
 * Converts loosely typed COM collections into byte sequences, one or two levels deep. A null input
 * gives an empty result rather than null.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools
{
    [ComVisible(false)]
    public static class ComContentDeserializer
    {
        [NotNull]
        public static IEnumerable<byte> GetContent([CanBeNull] IEnumerable bytesCollection)
        {
            return bytesCollection == null
                       ? new byte[0]
                       : bytesCollection.Cast<object>().Select(value => System.Convert.ToByte(value));
        }

        public static IEnumerable<byte[]> GetContents([CanBeNull] IEnumerable collectionOfBytesCollection)
        {
            return collectionOfBytesCollection == null
                       ? new byte[0][]
                       : collectionOfBytesCollection.Cast<IEnumerable>().Select(value => GetContent(value).ToArray());
        }
    }
}
