/*
 * Gives callers one MemoryFileCombinedStream to write into; every GetWritableStream call returns
 * that same instance, and GetData delegates to it.
 */
using System.IO;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Data
{
    public class DataBuilder : IDataBuilder
    {
        public DataBuilder()
        {
            stream = new MemoryFileCombinedStream();
        }

        public Stream GetWritableStream()
        {
            return stream;
        }

        public IDataWithSize GetData()
        {
            return stream.GetData();
        }

        private readonly MemoryFileCombinedStream stream;
    }
}
