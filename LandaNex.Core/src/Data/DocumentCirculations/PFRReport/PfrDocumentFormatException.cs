/*
 * Exception for a file that could not be read as a PFR form, keeping the original error as its
 * inner exception. Its Russian message asks the user to check the file or choose another
 * circulation type, and quotes the full file name.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class PfrDocumentFormatException : ApplicationException
    {
        public PfrDocumentFormatException(string fullFilename, Exception innerException)
            : base(FormatErrorMessage(fullFilename), innerException)
        {
        }

        private static string FormatErrorMessage(string fullFilename)
        {
            return "Файл не является формой ПФР. Убедитесь, что вы добавляете именно сведения ПФР. В случае если это не так, выберите соответствующий тип документооборота и повторите добавление файла.\n" +
                   "Имя файла: \"" + fullFilename + "\".";
        }
    }
}
