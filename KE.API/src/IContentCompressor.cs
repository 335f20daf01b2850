/*
 * Compression contract with eight overloads: compress or decompress either IData into
 * IDataWithSize or a Stream into a Stream. Each pair picks the algorithm either by a URN string or
 * by ExternCompressionEnum.
 */
using System.IO;

using KE.API.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace KE.API
{
    public interface IContentCompressor
    {
        IDataWithSize Compress(IData data, string compressionTypeUrn);
        Stream Compress(Stream content, string compressionTypeUrn);
        IDataWithSize Compress(IData data, ExternCompressionEnum compressionType);
        Stream Compress(Stream content, ExternCompressionEnum compressionType);
        IDataWithSize Decompress(IData data, string compressionTypeUrn);
        Stream Decompress(Stream content, string compressionTypeUrn);
        IDataWithSize Decompress(IData data, ExternCompressionEnum compressionType);
        Stream Decompress(Stream content, ExternCompressionEnum compressionType);
    }
}
