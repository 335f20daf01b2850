/*
 * Declares the COM service that creates, lists, looks up and edits accounts. Every setter and
 * SyncAccountWithServer select the account by the string id that FindAccountById also takes.
 */
using System.Runtime.InteropServices;


using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("F860700B-B21E-4768-9EB0-78FC98947318")]
    public interface IAccountService
    {
        /// <summary>
        /// Creates one account from an explicit login and password. CreateAccounts takes no login
        /// and returns a collection, so one server and certificate can yield several accounts.
        /// </summary>
        [NotNull]
        IAccountDescriptor CreateAccount([NotNull] string serverName, [NotNull] string login, [NotNull] string password, [NotNull] string certificateThumbprint);

        [NotNull]
        ICollectionWrapper CreateAccounts([NotNull] string serverName, [NotNull] string certificateThumbprint);

        /// <summary>
        /// Both listing methods return non-null collections, and the interface does not define
        /// which accounts count as active.
        /// </summary>
        [NotNull]
        ICollectionWrapper GetActiveAccounts();

        [NotNull]
        ICollectionWrapper GetAllAccounts();

        [CanBeNull]
        IAccountDescriptor FindAccountById([NotNull] string id);

        void SetAccountEnabled([NotNull] string id, bool enabled);

        /// <summary>
        /// mriCode may be null, unlike the certificate thumbprint in SetAccountCertificate.
        /// </summary>
        void SetAccountMriCode([NotNull] string id, [CanBeNull] string mriCode);

        void SetAccountCertificate([NotNull] string id, [NotNull] string certificateThumbprint);

        void SyncAccountWithServer([NotNull] string id);

        [NotNull]
        string ServiceName { get; }
    }
}
