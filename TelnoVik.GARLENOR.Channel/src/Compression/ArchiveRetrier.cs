using System;
using System.IO;
using System.Linq;

namespace TelnoVik.GARLENOR.Channel.Compression
{
	/// <summary>
	/// Builds an archive in memory and, when checks are asked for, reads every entry back and
	/// compares it with what went in, building it again up to archiveChecksCount times.
	/// </summary>
	public static class ArchiveRetrier
	{
		public static Stream ZipTryArchive(ArchiveEntry[] archiveEntries, int archiveChecksCount)
		{
			return TryArchive(archiveEntries, archiveChecksCount,
			                  entries => new ZipArchivingStream(entries),
			                  (archive, name) => new ZipUnarchivingStream(archive, name));
		}

		public static Stream TarTryArchive(ArchiveEntry[] archiveEntries, int archiveChecksCount)
		{
			return TryArchive(archiveEntries, archiveChecksCount,
			                  entries => new TarArchivingStream(entries),
			                  (archive, name) => new TarUnarchivingStream(archive, new ExactFilenamePattern(name)));
		}

		/// <summary>
		/// The contents are read into memory once, so every attempt archives the same bytes. With
		/// no checks the archive is built once and returned unchecked.
		/// </summary>
		private static Stream TryArchive(ArchiveEntry[] archiveEntries, int archiveChecksCount,
		                                 Func<ArchiveEntry[], ReadableStream> createArchive,
		                                 Func<Stream, string, ReadableStream> extractEntry)
		{
			if(archiveEntries == null)
				throw new ArgumentNullException("archiveEntries");

			byte[][] contents = archiveEntries.Select(entry => StreamConverter.ToArray(entry.Content)).ToArray();
			Exception lastException = null;
			for(int attempt = 0; attempt < Math.Max(archiveChecksCount, 1); attempt++)
			{
				ArchiveEntry[] entries = archiveEntries.Select((entry, i) => new ArchiveEntry(entry.Name, new MemoryStream(contents[i]))).ToArray();
				var archive = new MemoryStream(createArchive(entries).ReadToEnd());
				if(archiveChecksCount <= 0)
					return archive;
				try
				{
					bool entriesMatch = true;
					for(int i = 0; i < entries.Length && entriesMatch; i++)
						entriesMatch = extractEntry(archive, entries[i].Name).ReadToEnd().SequenceEqual(contents[i]);
					if(entriesMatch)
					{
						archive.Seek(0, SeekOrigin.Begin);
						return archive;
					}
				}
				catch(Exception e)
				{
					lastException = e;
				}
			}
			throw new CompressingException(string.Format("Не удалось создать архив: проверка не пройдена {0} раз", archiveChecksCount), lastException);
		}
	}
}
