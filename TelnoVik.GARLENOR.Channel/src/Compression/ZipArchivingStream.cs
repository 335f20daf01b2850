/*
 * Packs the given entries into a zip held in memory: OpenContent builds a fresh archive through
 * CreateArchive, which writes each entry's name and content in array order.
 */
using System;
using System.IO;

using ICSharpCode.SharpZipLib.Zip;

namespace TelnoVik.GARLENOR.Channel.Compression
{
	/// <summary>
	/// Reading gives a zip archive of the entries, in their order; their contents are read on the
	/// first read.
	/// </summary>
	public class ZipArchivingStream : ReadableStream
	{
		public ZipArchivingStream(ArchiveEntry[] archiveEntries)
		{
			if(archiveEntries == null)
				throw new ArgumentNullException("archiveEntries");

			this.archiveEntries = archiveEntries;
		}

		protected override Stream OpenContent()
		{
			return CreateArchive(archiveEntries);
		}

		internal static MemoryStream CreateArchive(ArchiveEntry[] archiveEntries)
		{
			var result = new MemoryStream();
			using(var zipOutputStream = new ZipOutputStream(result))
			{
				// IsStreamOwner is false so that disposing the zip stream, which writes the
				// archive's closing directory, leaves result open for the seek and return below.
				zipOutputStream.IsStreamOwner = false;
				foreach(ArchiveEntry archiveEntry in archiveEntries)
				{
					zipOutputStream.PutNextEntry(new ZipEntry(archiveEntry.Name) {DateTime = DateTime.Now});
					StreamConverter.Copy(archiveEntry.Content, zipOutputStream);
					zipOutputStream.CloseEntry();
				}
			}
			result.Seek(0, SeekOrigin.Begin);
			return result;
		}

		private readonly ArchiveEntry[] archiveEntries;
	}
}
