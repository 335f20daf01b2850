/*
 * Stream helpers in two families. ToArray, CopyStreamTo and the IFile WriteToFile work on the
 * whole stream: they require CanSeek, rewind to 0, and restore the caller's position afterwards,
 * even when the copy fails. TailToArray, CopyTailTo, ReadData and the path-based WriteToFile never
 * touch Position, so they read from wherever the stream currently stands. DecodeString reads the
 * stream to its end and disposes it.
 */
using System;
using System.IO;
using System.Text;

using TelnoVik.GARLENOR.Channel.Compression;
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using ICSharpCode.SharpZipLib.Core;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Extensions
{
    public static class StreamExtensions
    {
        [NotNull]
        public static BinaryData ToBinaryData([NotNull] this Stream stream)
        {
            if(stream == null)
                throw new ArgumentNullException("stream");

            // Goes through ToArray, so the stream must be seekable, and its position is preserved.
            return stream.ToArray().AsBinaryData();
        }

        public static void WriteToFile([NotNull] this Stream stream, [NotNull] string filePath)
        {
            // File.Create overwrites an existing file. Unlike the IFile overload, this one does
            // not create the directory.
            using(var output = System.IO.File.Create(filePath))
            {
                var buffer = new byte[16 * 1024];
                StreamUtils.Copy(stream, output, buffer);
            }
        }

        public static void WriteToFile([NotNull] this Stream stream, [NotNull] IFile file)
        {
            if(stream == null)
                throw new ArgumentNullException("stream");
            if(file == null)
                throw new ArgumentNullException("file");

            // The directory is created first so that opening the file with FileMode.Create can
            // succeed inside a new folder.
            file.Directory.Create();
            using(var output = file.GetStream(FileMode.Create))
                stream.CopyStreamTo(output);
        }

        [NotNull]
        public static string DecodeString([NotNull] this Stream stream, [NotNull] Encoding encoding, bool normalizeLineEndings = true)
        {
            if(stream == null)
                throw new ArgumentNullException("stream");
            if(encoding == null)
                throw new ArgumentNullException("encoding");

            // This StreamReader constructor also detects a byte-order mark, which then takes
            // precedence over the given encoding. Disposing the reader closes the stream as well.
            using(var reader = new StreamReader(stream, encoding))
            {
                var result = reader.ReadToEnd();
                return normalizeLineEndings ? TextNormalizer.NormalizeLineEndings(result) : result;
            }
        }

        public static void CopyStreamTo([NotNull] this Stream stream, [NotNull] Stream outputStream)
        {
            if(stream == null)
                throw new ArgumentNullException("stream");
            // ThrowStreamCantSeekException always throws, so the copy below runs only for seekable
            // streams.
            if(!stream.CanSeek)
                ThrowStreamCantSeekException(stream);

            // Example: for a 100-byte stream at position 40, all 100 bytes are copied and the
            // stream is left at position 40 again.
            PreserveStreamPosition(stream, () => StreamConverter.Copy(stream, outputStream));
        }

        public static void CopyTailTo([NotNull] this Stream stream, [NotNull] Stream outputStream)
        {
            if(stream == null)
                throw new ArgumentNullException("stream");
            if(outputStream == null)
                throw new ArgumentNullException("outputStream");

            StreamConverter.Copy(stream, outputStream);
        }

        [NotNull]
        public static byte[] TailToArray([NotNull] this Stream stream)
        {
            if(stream == null)
                throw new ArgumentNullException("stream");

            // A null result is turned into ResultIsNullException so the NotNull promise holds.
            var array = StreamConverter.ToArray(stream);
            if(array == null)
                throw new ResultIsNullException("ToArray");
            return array;
        }

        [NotNull]
        public static byte[] ToArray([NotNull] this Stream stream)
        {
            if(stream == null)
                throw new ArgumentNullException("stream");
            if(!stream.CanSeek)
                ThrowStreamCantSeekException(stream);

            byte[] result = null;

            // The lambda writes into the captured local, which is how the array gets out of
            // PreserveStreamPosition.
            PreserveStreamPosition(stream, () => result = stream.TailToArray());

            return result;
        }

        [NotNull]
        public static IDataWithSize ReadData([NotNull] this Stream stream)
        {
            if(stream == null)
                throw new ArgumentNullException("stream");

            // Collects the bytes from the current position onward into a DataBuilder. GetData is
            // read only after the writable stream has been disposed.
            var builder = new DataBuilder();
            using(var data = builder.GetWritableStream())
                stream.CopyTailTo(data);
            return builder.GetData();
        }

        private static void ThrowStreamCantSeekException([NotNull] Stream stream)
        {
            throw new ArgumentException(string.Format("stream ({0}) не поддерживает операцию управления текущим положением. Воспользуйтесь TailToArray для копирования содержимого потока.", stream.GetType()));
        }

        private static void PreserveStreamPosition([NotNull] Stream stream, [NotNull] System.Action action)
        {
            var oldPosition = stream.Position;
            try
            {
                // The finally block restores oldPosition even when the action throws, so callers
                // never see a moved stream.
                stream.Position = 0;
                action();
            }
            finally
            {
                stream.Position = oldPosition;
            }
        }
    }
}
