/*
 * Extends TransactionsExistence with two facts loaded at Init: the set of package ids held by the
 * received-package manager, and the account's received-packages logging start time.
 * SendPFRProtocolSignatureTaskImpl adds transaction ids through that same manager interface.
 * ContainsValid trusts the recorded set first and falls back to the base check only for packages
 * older than the logging start.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog
{
    public abstract class TransactionsExistenceDetailed<TDCDescriptor> : TransactionsExistence<TDCDescriptor>
        where TDCDescriptor : DCDescriptor
    {
        protected TransactionsExistenceDetailed([NotNull] IReceivedPackageManager receivedPackageManager, [NotNull] IReceivedPackagesLoggingStartAccessor packagesLoggingStartAccessor, [NotNull] IBadTransactionSelector badTransactionSelector, [NotNull] System.Func<INHibernateService, System.Collections.Generic.IList<PackageInfoDCGroup>, System.Collections.Generic.List<TDCDescriptor>> getDCDescriptors)
            : base(badTransactionSelector, getDCDescriptors)
        {
            this.receivedPackageManager = receivedPackageManager;
            this.packagesLoggingStartAccessor = packagesLoggingStartAccessor;
        }

        public override void Init(INHibernateService hibernateService, IAccount account, System.Collections.Generic.IList<PackageInfoDCGroup> packageInfoDcGroups)
        {
            base.Init(hibernateService, account, packageInfoDcGroups);
            // receivedPackages stays null until Init runs, so calling ContainsValid before Init
            // throws NullReferenceException.
            receivedPackages = receivedPackageManager.FindAll();
            receivedPackagesLoggingStart = packagesLoggingStartAccessor.Get(account);
        }

        protected override bool ContainsValid(PackageInfo packageInfo)
        {
            // Because && binds tighter than ||, this reads: id recorded, or (dated before the
            // logging start and valid by the base check). A package that is not recorded and is
            // dated at or after the start is never valid, whatever the base says.
            return receivedPackages.Contains(packageInfo.PackageId) || packageInfo.PackageDateTime < receivedPackagesLoggingStart && base.ContainsValid(packageInfo);
        }

        private System.Collections.Generic.HashSet<System.Guid> receivedPackages;
        [NotNull] private readonly IReceivedPackageManager receivedPackageManager;
        [NotNull] private readonly IReceivedPackagesLoggingStartAccessor packagesLoggingStartAccessor;
        private System.DateTime receivedPackagesLoggingStart;
    }
}
