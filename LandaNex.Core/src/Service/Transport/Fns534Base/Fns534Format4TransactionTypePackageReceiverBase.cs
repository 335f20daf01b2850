/*
 * Base for receivers of document circulations with old transaction types; these receivers refuse
 * to process them. Receive still calls the subclass's FindDC, and then ReceiveTransaction throws.
 * IsActual throws as well, with a message telling the user to remove the document from the
 * not-loaded list and fetch it again by period.
 */
using System;
using JetBrains.Annotations;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base
{
    [Obsolete("Для незагруженных ДО со старыми типами транзакций")]
    public abstract class Fns534Format4TransactionTypePackageReceiverBase<TDC> : Fns534PackageReceiverBase<TDC> where TDC : IFns534DC
    {
        protected Fns534Format4TransactionTypePackageReceiverBase([NotNull] IDCManager dcManager, [NotNull] IFns534DocumentReceiver documentReceiver)
            : base(dcManager, documentReceiver)
        {
        }
        public override bool IsActual(PackageInfo packageInfo)
        {
            throw new ArgumentException(exceptionMessage);
        }

        protected override TDC ReceiveTransaction(ExternPackage package, PackageInfo packageInfo, TDC dc, IAccount account)
        {
            throw new ArgumentException(exceptionMessage);
        }
        /// <summary>
        /// Both throwing members share this message, so the user sees the same instruction whether
        /// the package is checked or received.
        /// </summary>
        private readonly string exceptionMessage = "Для загрузки документа удалите его из списка \"Незагруженные документы\" и получите документ с помощью меню \"Действия / Получить документы за определенный период\"";
    }
}
