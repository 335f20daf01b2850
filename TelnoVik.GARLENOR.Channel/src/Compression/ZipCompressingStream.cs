/*
 * Wraps the input stream in one ArchiveEntry and hands it to ZipArchivingStream.CreateArchive in
 * OpenContent; the nested Factory creates such streams wherever a StreamFactory is taken.
 */
using System;
using System.IO;

using ICSharpCode.SharpZipLib.Zip;

namespace TelnoVik.GARLENOR.Channel.Compression
{
	/// <summary>
	/// Reading gives a zip archive holding the input stream as its only entry.
	/// </summary>
	public class ZipCompressingStream : ReadableStream
	{
		public ZipCompressingStream(Stream inputStream)
		{
			if(inputStream == null)
				throw new ArgumentNullException("inputStream");

			this.inputStream = inputStream;
		}

		protected override Stream OpenContent()
		{
			return ZipArchivingStream.CreateArchive(new[] {new ArchiveEntry(EntryName, inputStream)});
		}

		public class Factory : StreamFactory
		{
			public override Stream Create(Stream inputStream)
			{
				return new ZipCompressingStream(inputStream);
			}
		}

		/// <summary>
		/// Every archive made here gives its single entry this same fixed name.
		/// </summary>
		private const string EntryName = "file";

		private readonly Stream inputStream;
	}
}
