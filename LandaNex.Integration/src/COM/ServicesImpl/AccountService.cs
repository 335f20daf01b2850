/*
 * Exposes the core account service to COM callers by forwarding each call to a wrapped core
 * instance and turning core account descriptors into COM descriptors. Single accounts pass through
 * the private CreateAccount overload. Lists pass through CreateAccountCollection, which builds a
 * CollectionWrapper. Instances come only from the static Create method, because the constructor is
 * private. The class keeps no state beyond the wrapped instance, so every result reflects the core
 * service at the moment of the call.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl
{
    [ComVisible(true), Guid("96D07751-BD73-4683-8670-5A23AAC8D2A2"), ClassInterface(ClassInterfaceType.None)]
    public class AccountService : TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.IAccountService
    {
        /// <summary>
        /// Core service that receives every call; it is set once in the constructor and never
        /// replaced.
        /// </summary>
        private readonly TelnoVik.GARLENOR.LandaNex.Integration.Services.IAccountService sourceService;

        private AccountService([NotNull] TelnoVik.GARLENOR.LandaNex.Integration.Services.IAccountService sourceService)
        {
            this.sourceService = sourceService;
        }

        #region Overrides of IService

        [NotNull]
        public string ServiceName
        {
            get { return sourceService.ServiceName; }
        }

        #endregion

        #region Implementation of IAccountService

        [NotNull]
        public TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.IAccountDescriptor CreateAccount([NotNull] string serverName, [NotNull] string login, [NotNull] string password, [NotNull] string certificateThumbprint)
        {
            var sourceAccount = sourceService.CreateAccount(serverName, login, password, certificateThumbprint);
            // The argument is a core descriptor, so this call resolves to the private static
            // overload, not back to this public method.
            return CreateAccount(sourceAccount);
        }

        [NotNull]
        public ICollectionWrapper CreateAccounts([NotNull] string serverName, [NotNull] string certificateThumbprint)
        {
            // CreateAccountCollection invokes the lambda at once, so the core call runs during
            // this call with the arguments unchanged.
            return CreateAccountCollection(() => sourceService.CreateAccounts(serverName, certificateThumbprint));
        }

        [NotNull]
        public ICollectionWrapper GetActiveAccounts()
        {
            return CreateAccountCollection(() => sourceService.GetActiveAccounts());
        }

        [NotNull]
        public ICollectionWrapper GetAllAccounts()
        {
            return CreateAccountCollection(() => sourceService.GetAllAccounts());
        }

        [CanBeNull]
        public TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.IAccountDescriptor FindAccountById([NotNull] string id)
        {
            var sourceAccount = sourceService.FindAccountById(id);
            // The core result may be null, as its annotation says, and it goes to the conversion
            // as is; AccountDescriptor.Create decides what comes back for null.
            return CreateAccount(sourceAccount);
        }

        public void SetAccountEnabled([NotNull] string id, bool enabled)
        {
            sourceService.SetAccountEnabled(id, enabled);
        }

        public void SetAccountMriCode([NotNull] string id, [CanBeNull] string mriCode)
        {
            sourceService.SetAccountMriCode(id, mriCode);
        }

        public void SetAccountCertificate([NotNull] string id, [NotNull] string certificateThumbprint)
        {
            sourceService.SetAccountCertificate(id, certificateThumbprint);
        }

        public void SyncAccountWithServer([NotNull] string id)
        {
            sourceService.SyncAccountWithServer(id);
        }

        #endregion

        /// <summary>
        /// Casts the generic service to the core account service; an object of any other type makes
        /// the cast throw InvalidCastException.
        /// </summary>
        internal static TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.IAccountService Create([NotNull] IService sourceService)
        {
            return new AccountService((TelnoVik.GARLENOR.LandaNex.Integration.Services.IAccountService)sourceService);
        }

        private static TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.IAccountDescriptor CreateAccount(TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.IAccountDescriptor sourceAccount)
        {
            return AccountDescriptor.Create(sourceAccount);
        }

        private static ICollectionWrapper CreateAccountCollection(Func<System.Collections.Generic.ICollection<TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.IAccountDescriptor>> sourceAccounts)
        {
            // ToList enumerates the core collection once and keeps the converted descriptors, so
            // the wrapper does not follow later changes to the source collection.
            return new CollectionWrapper(sourceAccounts().Select(account => AccountDescriptor.Create(account)).ToList());
        }
    }
}
