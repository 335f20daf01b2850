/*
 * Abstract base for FNS 534 receivers that work on an existing report circulation. It binds the
 * generic base to IFns534ReportDC and resolves circulation ids through IFns534ReportManager.
 * Subclasses supply TransactionNames and ReceiveTransaction.
 */
using System;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534
{
	public abstract class Fns534PackageReceiver : Fns534PackageReceiverBase<IFns534ReportDC>
	{
		protected Fns534PackageReceiver([NotNull] IDCManager dcManager, [NotNull] IFns534ReportManager fns534ReportManager, [NotNull] IFns534DocumentReceiver documentReceiver)
			: base(dcManager, documentReceiver)
		{
			// Checked here, so FindDC and subclasses can use the property without their own null
			// checks.
			if(fns534ReportManager == null)
				throw new ArgumentNullException("fns534ReportManager");
			Fns534ReportManager = fns534ReportManager;
		}

		protected override IFns534ReportDC FindDC(Guid dcId)
		{
			return Fns534ReportManager.Find(dcId);
		}

		protected IFns534ReportManager Fns534ReportManager { get; private set; }
	}
}
