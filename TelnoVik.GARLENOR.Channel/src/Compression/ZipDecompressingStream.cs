using System;
using System.IO;

using ICSharpCode.SharpZipLib.Zip;

namespace TelnoVik.GARLENOR.Channel.Compression
{
	/// <summary>
	/// Reading gives the content of the first entry of the zip input stream.
	/// </summary>
	public class ZipDecompressingStream : ReadableStream
	{
		public ZipDecompressingStream(Stream inputStream)
		{
			if(inputStream == null)
				throw new ArgumentNullException("inputStream");

			this.inputStream = inputStream;
		}

		protected override Stream OpenContent()
		{
			var zipInputStream = new ZipInputStream(inputStream) {IsStreamOwner = false};
			if(zipInputStream.GetNextEntry() == null)
				throw new CompressingException("Ошибка разжатия. Не найден ни один ZipEntry.");
			return zipInputStream;
		}

		private readonly Stream inputStream;
	}
}
