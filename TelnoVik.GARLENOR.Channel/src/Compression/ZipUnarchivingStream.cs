using System;
using System.IO;

using ICSharpCode.SharpZipLib.Zip;

namespace TelnoVik.GARLENOR.Channel.Compression
{
	/// <summary>
	/// Reading gives the content of one named entry of a zip. The entry is found from the start of
	/// the input stream, which must support seeking, and is read out at once, so several such
	/// streams can be made over one input.
	/// </summary>
	public class ZipUnarchivingStream : ReadableStream
	{
		public ZipUnarchivingStream(Stream inputStream, string entryName)
			: this(Extract(inputStream, entryName) ?? throw new CompressingException(string.Format("В архиве не найден файл '{0}'", entryName)))
		{
		}

		private ZipUnarchivingStream(MemoryStream content)
		{
			this.content = content;
		}

		/// <summary>
		/// Returns null when the zip has no entry of that name.
		/// </summary>
		public static ZipUnarchivingStream TryCreate(Stream inputStream, string entryName)
		{
			MemoryStream content = Extract(inputStream, entryName);
			return content != null ? new ZipUnarchivingStream(content) : null;
		}

		protected override Stream OpenContent()
		{
			return content;
		}

		private static MemoryStream Extract(Stream inputStream, string entryName)
		{
			if(inputStream == null)
				throw new ArgumentNullException("inputStream");
			if(entryName == null)
				throw new ArgumentNullException("entryName");

			inputStream.Seek(0, SeekOrigin.Begin);
			using(var zipFile = new ZipFile(inputStream, true))
			{
				ZipEntry zipEntry = zipFile.GetEntry(entryName);
				if(zipEntry == null)
					return null;
				var result = new MemoryStream();
				using(Stream entryStream = zipFile.GetInputStream(zipEntry))
					StreamConverter.Copy(entryStream, result);
				result.Seek(0, SeekOrigin.Begin);
				return result;
			}
		}

		private readonly MemoryStream content;
	}
}
