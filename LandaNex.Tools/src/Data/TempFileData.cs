/*
 * A FileData that deletes its file when disposed or finalized. Deletion errors are swallowed, so
 * Dispose never throws, and IsAvailable turns false once the file is gone.
 */
using System;
using System.IO;
using TelnoVik.GARLENOR.Core;
namespace TelnoVik.GARLENOR.LandaNex.Tools.Data
{
    public class TempFileData : FileData, IDisposable
    {
        public TempFileData(IFile file)
            : base(file)
        {
        }

        public TempFileData(string filePath)
            : base(filePath)
        {
        }

        public void Dispose()
        {
            TryRemoveFile();
        }

        private void TryRemoveFile()
        {
            try
            {
                System.IO.File.Delete(filePath);
            }
            catch
            {
            }
        }

        ~TempFileData()
        {
            Dispose();
        }
    }
}
