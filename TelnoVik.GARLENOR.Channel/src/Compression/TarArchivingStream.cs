using System;
using System.IO;
using System.Text;

using ICSharpCode.SharpZipLib.Tar;

namespace TelnoVik.GARLENOR.Channel.Compression
{
	/// <summary>
	/// Reading gives a tar archive of the entries, in their order; their contents are read on the
	/// first read.
	/// </summary>
	public class TarArchivingStream : ReadableStream
	{
		public TarArchivingStream(ArchiveEntry[] archiveEntries)
		{
			if(archiveEntries == null)
				throw new ArgumentNullException("archiveEntries");

			this.archiveEntries = archiveEntries;
		}

		protected override Stream OpenContent()
		{
			var result = new MemoryStream();
			using(var tarOutputStream = new TarOutputStream(result, Encoding.UTF8))
			{
				tarOutputStream.IsStreamOwner = false;
				foreach(ArchiveEntry archiveEntry in archiveEntries)
				{
					// A tar header holds the size, so each content is read whole first.
					byte[] content = StreamConverter.ToArray(archiveEntry.Content);
					TarEntry tarEntry = TarEntry.CreateTarEntry(archiveEntry.Name);
					tarEntry.Size = content.Length;
					tarEntry.ModTime = DateTime.Now;
					tarOutputStream.PutNextEntry(tarEntry);
					tarOutputStream.Write(content, 0, content.Length);
					tarOutputStream.CloseEntry();
				}
			}
			result.Seek(0, SeekOrigin.Begin);
			return result;
		}

		private readonly ArchiveEntry[] archiveEntries;
	}
}
