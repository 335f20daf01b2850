/*
 * Deletes a file if it exists, then tries to delete its directory and that directory's parent when
 * they contain no files. A failure while deleting the file is wrapped in FileRemoveException.
 * Failures during directory cleanup are only logged.
 */
using System;
using System.IO;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.BigData
{
	public class BigDataFileFileRemover : IBigDataFileRemover
	{
	    private static readonly ILog log = LogManager.GetLogger(string.Empty);

	    public void Remove(string filePath)
		{
			try
			{
				if(File.Exists(filePath))
					File.Delete(filePath);
				var removedFileDirectory = new FileInfo(filePath).Directory;
				RemoveEmptyDirectories(removedFileDirectory);
			}
			catch(Exception exception)
			{
				throw new FileRemoveException(filePath ?? "<NULL>", exception);
			}
		}

		/// <summary>
		/// The parent is checked even when the first directory still holds files and so was kept.
		/// </summary>
		private void RemoveEmptyDirectories(DirectoryInfo removedFileDirectory)
		{
			try
			{
				DeleteDirectoryIfEmpty(removedFileDirectory);
				if(removedFileDirectory != null)
					DeleteDirectoryIfEmpty(removedFileDirectory.Parent);
			}
			catch(Exception exception)
			{
				log.Error(exception);
			}
		}

		/// <summary>
		/// Only files are counted, so a directory holding just subdirectories passes the check. The
		/// non-recursive Delete then throws, and the caller logs it.
		/// </summary>
		private static void DeleteDirectoryIfEmpty(DirectoryInfo directoryInfo)
		{
			if(directoryInfo != null)
				if(directoryInfo.GetFiles("*.*").Length == 0)
					directoryInfo.Delete();
		}
	}
}
