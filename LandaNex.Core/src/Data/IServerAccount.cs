using System;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    /// <summary>
    /// Не ипьзовать, потому что не известно, с портального ключа инициализируется или нет. 
    /// Использовать IServerModel
    /// </summary>
    public interface IServerAccount
    {
        /// <summary>
        /// Identifies the server, the certificate and the user ids of an account.
        /// </summary>
        string ServerName { get; }
        Cryptography.Certificate Certificate { get; }
        Guid PortalUserId { get; }
        Guid AbonentId { get; }
        Guid UserId { get; }
    }
}
