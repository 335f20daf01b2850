using System;
using System.IO;
using System.Text;

using ICSharpCode.SharpZipLib.Tar;

namespace TelnoVik.GARLENOR.Channel.Compression
{
	/// <summary>
	/// Reading gives the content of the first tar entry whose name matches the pattern. The entry
	/// is found from the start of the input stream, which must support seeking, and is read out at
	/// once, so several such streams can be made over one input.
	/// </summary>
	public class TarUnarchivingStream : ReadableStream
	{
		public TarUnarchivingStream(Stream inputStream, FilenamePattern filenamePattern)
		{
			if(filenamePattern == null)
				throw new ArgumentNullException("filenamePattern");

			content = Extract(inputStream, filenamePattern);
			if(content == null)
				throw new CompressingException(string.Format("В архиве не найден файл '{0}'", filenamePattern));
		}

		public static bool ContainsFile(Stream inputStream, string filename)
		{
			return Extract(inputStream, new ExactFilenamePattern(filename)) != null;
		}

		protected override Stream OpenContent()
		{
			return content;
		}

		private static MemoryStream Extract(Stream inputStream, FilenamePattern filenamePattern)
		{
			if(inputStream == null)
				throw new ArgumentNullException("inputStream");

			inputStream.Seek(0, SeekOrigin.Begin);
			var tarInputStream = new TarInputStream(inputStream, Encoding.UTF8) {IsStreamOwner = false};
			TarEntry tarEntry;
			while((tarEntry = tarInputStream.GetNextEntry()) != null)
				if(!tarEntry.IsDirectory && filenamePattern.Matches(tarEntry.Name))
				{
					var result = new MemoryStream();
					StreamConverter.Copy(tarInputStream, result);
					result.Seek(0, SeekOrigin.Begin);
					return result;
				}
			return null;
		}

		private readonly MemoryStream content;
	}
}
