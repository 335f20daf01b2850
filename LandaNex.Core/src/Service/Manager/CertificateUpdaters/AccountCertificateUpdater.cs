/*
 * Replaces an account's own certificate with the one the update helper reports as actual, and
 * records the swap. The container-facing constructor binds the account utility's Update method as
 * the update action, and the internal one accepts any action of that shape. UpdateCertificate asks
 * the helper whether the current certificate can be updated, takes the actual certificate, applies
 * it through the action and reports it.
 */
using System;
using System.Collections.Generic;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using RAction = TelnoVik.GARLENOR.Core.Action<TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount, TelnoVik.GARLENOR.Cryptography.Certificate>;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.CertificateUpdaters
{
    public class AccountCertificateUpdater : ICertificateUpdater
    {
        [ContainerConstructor]
        public AccountCertificateUpdater(IAccountUtility accountUtility) : this(accountUtility.Update)
        { }

        internal AccountCertificateUpdater([NotNull] RAction updateAccount)
        {
            this.updateAccount = updateAccount;
        }

        public IList<IUpdatedCertificateInfo> UpdateCertificate(IAccount account, ICertificateUpdateHelper certificateUpdateHelper)
        {
            var updatedCertificateInfos = new List<IUpdatedCertificateInfo>();
            var oldCertificate = account.Certificate;

            if (certificateUpdateHelper.CanBeUpdated(oldCertificate))
            {
                var newCertificate = certificateUpdateHelper.GetActualCertificate(oldCertificate);
                // The account is changed through the injected action before the swap is recorded,
                // so an exception here leaves the list unreturned.
                updateAccount(account, newCertificate);

                updatedCertificateInfos.Add(new UpdatedCertificateInfo(oldCertificate, newCertificate, CertificateUsageType.Account));
            }
            // The list holds one entry when an update happened and is empty otherwise.
            return updatedCertificateInfos;
        }

        [NotNull]
        private readonly RAction updateAccount;
    }
}
