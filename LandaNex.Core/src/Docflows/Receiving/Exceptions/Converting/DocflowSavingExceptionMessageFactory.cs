/*
 * Supplies the user-facing texts for each failure category the converter distinguishes: not found,
 * server error, unknown HTTP failure, decryption failure and unknown saving failure. Every text
 * ends with a line break.
 */
using System;
using System.Text;
using static TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentContentDecryptor;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions.Converting
{
    public class DocflowSavingExceptionMessageFactory : IDocflowSavingExceptionMessageFactory
    {
        public string CreateFor404Exception()
        {
            return "Документы отсутствуют на сервере. Обратитесь в техподдержку." + Environment.NewLine;
        }

        public string CreateFor5XXException()
        {
            return "При попытке получить документы произошла ошибка сервера. Попробуйте позже." + Environment.NewLine;
        }

        public string CreateForXXXException()
        {
            return "При попытке получить документы произошла неизвестная ошибка. Обратитесь в техподдержку." + Environment.NewLine;
        }

        /// <summary>
        /// Builds two fixed lines followed by one line per serial number from the exception, in its
        /// enumeration order. With no serial numbers only the two header lines remain, and a null
        /// exception throws before anything is built.
        /// </summary>
        public string CreateForDecryptionException(DecryptionException exception)
        {
            if(exception == null)
                throw new ArgumentNullException(nameof(exception));
            var messageBuilder = new StringBuilder();
            messageBuilder.AppendLine("Не удалось расшифровать документы.");
            messageBuilder.AppendLine("Установите недостающие сертификаты на компьютер и повторите получение:");
            foreach(var serialNumber in exception.DecryptionCertificatesSerialNumbers)
                messageBuilder.AppendLine(serialNumber);
            return messageBuilder.ToString();
        }

        public string CreateForUnknownException()
        {
            return "При попытке сохранить документы произошла неизвестная ошибка. Обратитесь в техподдержку." + Environment.NewLine;
        }
    }
}
