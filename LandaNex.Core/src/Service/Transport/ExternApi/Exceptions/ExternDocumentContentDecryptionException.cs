/*
 * Exception for a failure to decrypt document content. It carries the recipient certificate
 * serials and the cause under a fixed message.
 */
using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Exceptions
{
    public class ExternDocumentContentDecryptionException : DecryptionException
    {
        public ExternDocumentContentDecryptionException(List<string> recipientsSerials, Exception exception)
            : base("Ошибка при дешифровании документа", recipientsSerials, exception)
        {
        }
    }
}
