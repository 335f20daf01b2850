/*
 * Declares the read-only COM view of an account: identifiers, an enabled flag, a server name,
 * login credentials, a title, an optional MriCode and the account's certificate. GetOrganizations
 * returns the related organizations as an ICollectionWrapper, so COM clients count and enumerate
 * them with the shared wrapper types.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors
{
    [Guid("AD190EEA-3233-48d1-B5AE-6B2B78279FC4")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IAccountDescriptor
    {
        [NotNull]
        ICollectionWrapper GetOrganizations();

        [NotNull]
        string Id { get; }

        [NotNull]
        string AccountId { get; }

        bool Enabled { get; }

        [NotNull]
        string ServerName { get; }

        [NotNull]
        string Login { get; }

        [NotNull]
        string Password { get; }

        [NotNull]
        string Title { get; }

        /// <summary>
        /// The only member annotated as possibly null, so callers check it before use.
        /// </summary>
        [CanBeNull]
        string MriCode { get; }

        [NotNull]
        ICertificateDescriptor Certificate { get; }
    }
}
