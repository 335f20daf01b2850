/*
 * Exception for a failed file deletion. Its message quotes the file path, and the original error
 * is kept as the inner exception.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.BigData
{
    public class FileRemoveException : ApplicationException
    {
        public FileRemoveException([NotNull] string filePath, Exception innerException)
            : base(string.Format(@"Невозможно удалить файл ""{0}""", filePath), innerException)
        {
        }
    }
}
