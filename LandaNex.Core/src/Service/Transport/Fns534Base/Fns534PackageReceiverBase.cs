/*
 * Template for Fns534 package receivers: Receive looks up the DC with the subclass's FindDC and
 * passes it, possibly null, to the subclass's ReceiveTransaction. IsActual accepts every package
 * unless a subclass overrides it. FormatDCNotFoundError builds the error a subclass raises when
 * the DC is missing.
 */
using System;
using JetBrains.Annotations;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base
{
    public abstract class Fns534PackageReceiverBase<TDC> : IExternApiPackageReceiver<TDC> where TDC : IFns534DC
    {
        protected readonly IFns534DocumentReceiver documentReceiver;

        protected readonly IDCManager DCManager;

        protected Fns534PackageReceiverBase([NotNull] IDCManager dcManager, [NotNull] IFns534DocumentReceiver documentReceiver)
        {
            DCManager = dcManager;
            this.documentReceiver = documentReceiver;
        }

        /// <summary>
        /// The DC id comes from packageInfo. A missing DC is not handled here; it is left to
        /// ReceiveTransaction, whose dc parameter is marked CanBeNull.
        /// </summary>
        public TDC Receive(ExternPackage package, PackageInfo packageInfo, IAccount account)
        {
            var dc = FindDC(packageInfo.DCId);
            return ReceiveTransaction(package, packageInfo, dc, account);
        }

        public virtual bool IsActual(PackageInfo packageInfo)
        {
            return true;
        }

        protected abstract TDC FindDC(Guid dcId);

        protected abstract TDC ReceiveTransaction([NotNull] ExternPackage package, [NotNull] PackageInfo packageInfo, [CanBeNull] TDC dc, IAccount account);

        /// <summary>
        /// Returns the exception instead of throwing it, so callers write throw
        /// FormatDCNotFoundError(...) and the compiler sees that branch end.
        /// </summary>
        protected static Exception FormatDCNotFoundError(PackageInfo packageInfo)
        {
            return new InvalidOperationException(
                string.Format("При получении пакета '{0}' соответствующий ДО ФНС 534 (id='{1}') уже должен присутствовать в БД."
                    , packageInfo.TransactionName
                    , packageInfo.DCId));
        }

        public abstract string[] TransactionNames { get; }
    }
}
