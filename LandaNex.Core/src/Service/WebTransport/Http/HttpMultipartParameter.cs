/*
 * Models one part of a multipart/form-data body. The base class joins a part-specific header with
 * a value: GetLength adds the header's byte count to the value's, and WriteParameter writes the
 * header and then the value. The two must describe the same bytes for a declared content length to
 * match. Text is UTF-8. The string part keeps its value in memory, while the file part copies from
 * a source stream that it owns and disposes.
 */
using System.IO;
using System.Text;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http
{
    using System;

    internal abstract class HttpMultipartParameter
    {
        protected string name;

        protected abstract long GetValueLength();

        protected abstract void WriteParameterValue(Stream stream);

        protected abstract byte[] GetHeader();

        public long GetLength()
        {
            // The header is rebuilt on each call. For a string part named "a" with value "xy", the
            // header is 46 bytes and the total is 48.
            return GetHeader().Length + GetValueLength();
        }

        public void WriteParameter(Stream stream)
        {
            var headerBytes = GetHeader();
            stream.Write(headerBytes, 0, headerBytes.Length);
            WriteParameterValue(stream);
        }

        protected Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }

    internal class HttpMultipartStringParameter : HttpMultipartParameter
    {
        private readonly byte[] valueBytes;

        public HttpMultipartStringParameter(string name, string value)
        {
            this.name = name;
            valueBytes = Encoding.GetBytes(value);
        }

        protected override long GetValueLength()
        {
            return valueBytes.Length;
        }

        protected override byte[] GetHeader()
        {
            var header = string.Concat("\r\nContent-Disposition: form-data; name=\"", name,
                "\"\r\n\r\n");
            return Encoding.GetBytes(header);
        }

        protected override void WriteParameterValue(Stream stream)
        {
            stream.Write(valueBytes, 0, valueBytes.Length);
        }
    }

    internal class HttpMultipartFileParameter : HttpMultipartParameter, IDisposable
    {
        private readonly Stream sourceStream;
        private readonly string filename;
        private const int bufferSize = 4096;

        public HttpMultipartFileParameter(string name, Stream sourceStream, string filename)
        {
            this.name = name;
            this.sourceStream = sourceStream;
            this.filename = filename;
        }

        protected override long GetValueLength()
        {
            // Stream.Length throws NotSupportedException on a stream that cannot seek, so both
            // cases give the same exception, which Post catches to leave the content length unset.
            // Only the bytes from the current position onward are counted.
            if(sourceStream == null)
                throw new NotSupportedException();

            return sourceStream.Length - sourceStream.Position;
        }

        protected override byte[] GetHeader()
        {
            var header = string.Concat("\r\nContent-Disposition: form-data; name=\"", name, "\"; filename=\"",
                filename, "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
            return Encoding.GetBytes(header);
        }

        protected override void WriteParameterValue(Stream stream)
        {
            // Copies in 4096-byte chunks until Read returns 0; with full reads, a 10000-byte
            // stream at position 0 goes out as 4096, 4096 and 1808 bytes. The source is then
            // disposed, so a part can be written only once.
            var buffer = new byte[bufferSize];
            int bytesRead;
            while((bytesRead = sourceStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                stream.Write(buffer, 0, bytesRead);
            }
            Dispose();
        }

        public void Dispose()
        {
            if(sourceStream != null)
                sourceStream.Dispose();
        }
    }
}
