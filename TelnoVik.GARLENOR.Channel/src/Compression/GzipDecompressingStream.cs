using System;
using System.IO;

using ICSharpCode.SharpZipLib.GZip;

namespace TelnoVik.GARLENOR.Channel.Compression
{
	/// <summary>
	/// Reading gives the unpacked content of the gzip input stream.
	/// </summary>
	public class GzipDecompressingStream : ReadableStream
	{
		public GzipDecompressingStream(Stream inputStream)
		{
			if(inputStream == null)
				throw new ArgumentNullException("inputStream");

			this.inputStream = inputStream;
		}

		protected override Stream OpenContent()
		{
			return new GZipInputStream(inputStream) {IsStreamOwner = false};
		}

		private readonly Stream inputStream;
	}
}
