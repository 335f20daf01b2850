/*
 * Builds the path root/errors/directoryName, creates it and returns it. Null arguments throw
 * before anything touches the disk.
 */
using System;

using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors
{
	public class ErrorDirectoryProvider : IErrorDirectoryProvider
	{
		public Directory Get(string rootDirectoryPath, [NotNull] string directoryName)
		{
			if (rootDirectoryPath == null)
				throw new ArgumentNullException(nameof(rootDirectoryPath));
			if (directoryName == null)
				throw new ArgumentNullException(nameof(directoryName));
			var directory = new Directory(rootDirectoryPath)
				.GetDirectory(ErrorDirectoryName)
				.GetDirectory(directoryName);
			// The directory is created before it is returned, so callers can write into it
			// straight away.
			directory.Create();
			return directory;
		}

		private const string ErrorDirectoryName = "errors";
	}
}
