/*
 * Exposes account operations of IAccountCore to integration clients. Each method forwards its
 * arguments to the core inside IntergationInvoker.Invoke, and read methods turn the core's
 * accounts into IAccountDescriptor values through AccountDescriptor.Create. The only state is the
 * injected core, so the methods need no particular call order.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl
{
    [ComVisible(false)]
    public class AccountService : IAccountService
    {
        public AccountService(IAccountCore accountCore)
        {
            this.accountCore = accountCore;
        }

        [NotNull]
        public IAccountDescriptor CreateAccount([NotNull] string serverName, [NotNull] string login, [NotNull] string password, [NotNull] string certificateThumbprint)
        {
            return IntergationInvoker.Invoke(() => AccountDescriptor.Create(accountCore.CreateAccount(serverName, certificateThumbprint)));
        }

        [NotNull]
        public ICollection<IAccountDescriptor> CreateAccounts([NotNull] string serverName, [NotNull] string certificateThumbprint)
        {
            // ToList runs inside the delegate, so the core's sequence is fully enumerated and
            // converted before Invoke returns; a bare Select would defer that work until the
            // caller enumerated the result.
            return IntergationInvoker.Invoke(() => accountCore
                .CreateAccounts(serverName, certificateThumbprint)
                .Select(AccountDescriptor.Create).ToList());
        }

        [NotNull]
        public ICollection<IAccountDescriptor> GetActiveAccounts()
        {
            // This follows the same pattern as CreateAccounts: the list is built inside the
            // invoked delegate, not later by the caller.
            return IntergationInvoker.Invoke(() => accountCore
                .GetActiveAccounts()
                .Select(AccountDescriptor.Create).ToList());
        }

        [NotNull]
        public ICollection<IAccountDescriptor> GetAllAccounts()
        {
            return IntergationInvoker.Invoke(() => accountCore
                .GetAllAccounts()
                .Select(AccountDescriptor.Create).ToList());
        }

        [CanBeNull]
        public IAccountDescriptor FindAccountById([NotNull] string id)
        {
            // The id goes to the core as a string, unlike the other services here, which parse ids
            // into Guid first; the result is declared CanBeNull.
            return IntergationInvoker.Invoke(() => AccountDescriptor.Create(accountCore
                .FindAccountById(id)));
        }

        public void SetAccountEnabled([NotNull] string id, bool enabled)
        {
            IntergationInvoker.Invoke(() => accountCore.SetAccountEnabled(id, enabled));
        }

        public void SetAccountMriCode([NotNull] string id, [CanBeNull] string mriCode)
        {
            // Per its annotation, mriCode may be null, and it is passed on unchanged.
            IntergationInvoker.Invoke(() => accountCore.SetAccountMriCode(id, mriCode));
        }

        public void SetAccountCertificate([NotNull] string id, [NotNull] string certificateThumbprint)
        {
            IntergationInvoker.Invoke(() => accountCore.SetAccountCertificate(id, certificateThumbprint));
        }

        public void SyncAccountWithServer([NotNull] string id)
        {
            IntergationInvoker.Invoke(() => accountCore.SyncAccountWithServer(id));
        }

        [NotNull]
        public string ServiceName => "AccountService";

        private readonly IAccountCore accountCore;
    }
}
