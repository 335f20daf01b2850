/*
 * Stream copying helpers. Copy moves bytes in 81920-byte chunks until a read returns zero, and
 * ToArray collects such a copy into a new byte array.
 */
using System;
using System.IO;

namespace TelnoVik.GARLENOR.Channel.Compression
{
	/// <summary>
	/// Copies streams from their current position to their end.
	/// </summary>
	public static class StreamConverter
	{
		public static void Copy(Stream inputStream, Stream outputStream)
		{
			if(inputStream == null)
				throw new ArgumentNullException("inputStream");
			if(outputStream == null)
				throw new ArgumentNullException("outputStream");

			// 81920 bytes keeps the buffer under the 85000-byte threshold of the .NET large object
			// heap.
			var buffer = new byte[81920];
			int count;
			while((count = inputStream.Read(buffer, 0, buffer.Length)) > 0)
				outputStream.Write(buffer, 0, count);
		}

		public static byte[] ToArray(Stream inputStream)
		{
			var result = new MemoryStream();
			Copy(inputStream, result);
			return result.ToArray();
		}
	}
}
