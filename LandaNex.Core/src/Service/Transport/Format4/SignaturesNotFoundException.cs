/*
 * Exception for a package with no signatures under a given document; its message uses the
 * package's circulation id and transaction type, so package must be non-null.
 */
using System;
using TelnoVik.GARLENOR.Channel.Format4;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4
{
    public class SignaturesNotFoundException : Exception
    {
        public SignaturesNotFoundException(Package package, Guid documentId)
            : base(string.Format("В пакете c идентификатором документооборота \"{0}\" и типом транзакции \"{1}\" не найдено ни одной подписи под документом c идентификатором \"{2}\".", package.DCId, package.TransactionType, documentId))
        {
        }
    }
}
