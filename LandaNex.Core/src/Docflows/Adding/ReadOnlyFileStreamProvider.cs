/*
 * Opens an existing file read-only and returns the stream. The caller owns it and must dispose it.
 */
using System;
using System.IO;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Adding
{
    public class ReadonlyFileStreamProvider : IReadonlyFileStreamProvider
    {
        [NotNull]
        public FileStream Get([NotNull]IFile file)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            // FileMode.Open fails if the file is missing. FileShare.Read lets others read but not
            // write while the stream is open.
            return new FileStream(file.FullPath, 
                                  FileMode.Open, 
                                  FileAccess.Read,
                                  FileShare.Read);
        }

    }
}
