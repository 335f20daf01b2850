/*
 * Exception whose message states that the account's certificate, shown by thumbprint, does not
 * belong to the user with the account's key.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class WrongAccountCertificateException : ApplicationException
    {
        public WrongAccountCertificateException(IAccount account)
            : base($"Сертификат '{account.Certificate.GetThumbprint()}' не принадлежит пользователю '{account.GetAccountKey()}'")
        {
        }
    }
}
