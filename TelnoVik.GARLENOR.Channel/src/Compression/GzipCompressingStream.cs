using System;
using System.IO;

using ICSharpCode.SharpZipLib.GZip;

namespace TelnoVik.GARLENOR.Channel.Compression
{
	/// <summary>
	/// Reading gives the gzip of the input stream, taken from its current position on the first
	/// read.
	/// </summary>
	public class GzipCompressingStream : ReadableStream
	{
		public GzipCompressingStream(Stream inputStream)
		{
			if(inputStream == null)
				throw new ArgumentNullException("inputStream");

			this.inputStream = inputStream;
		}

		protected override Stream OpenContent()
		{
			var result = new MemoryStream();
			using(var outputStream = new GZipOutputStream(result))
			{
				outputStream.IsStreamOwner = false;
				StreamConverter.Copy(inputStream, outputStream);
			}
			result.Seek(0, SeekOrigin.Begin);
			return result;
		}

		public class Factory : StreamFactory
		{
			public override Stream Create(Stream inputStream)
			{
				return new GzipCompressingStream(inputStream);
			}
		}

		private readonly Stream inputStream;
	}
}
