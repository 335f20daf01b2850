/*
 * Runs every registered updater over each enabled account and flattens the swaps they report into
 * one list. Init is called on the shared helper first, so all updaters in a pass see the same
 * snapshot of valid certificates.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.CertificateUpdaters
{
    public class CertificatesUpdaterManager : ICertificatesUpdaterManager
    {
        public CertificatesUpdaterManager(ICollection<ICertificateUpdater> updaters, [NotNull] ICertificateUpdateHelper certificateUpdateHelper)
        {
            this.updaters = updaters;
            this.certificateUpdateHelper = certificateUpdateHelper;
        }

        public IList<IUpdatedCertificateInfo> UpdateCertificates(IAccount[] accounts)
        {
            certificateUpdateHelper.Init();

            // Disabled accounts are filtered out, and ToArray evaluates that filter for all
            // accounts before any updater runs.
            return accounts.Where(account => !account.Disabled).ToArray().SelectMany(UpdateCertificate).ToList();
        }

        private IList<IUpdatedCertificateInfo> UpdateCertificate([NotNull] IAccount account)
        {
            // Within one account, results follow the order of the updaters collection.
            return updaters.SelectMany(updater => updater.UpdateCertificate(account, certificateUpdateHelper)).ToList();
        }

        private readonly ICollection<ICertificateUpdater> updaters;
        private readonly ICertificateUpdateHelper certificateUpdateHelper;
    }
}
