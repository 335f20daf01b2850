/*
 * Abstract base for receivers of the subscriber's receipt transactions in FNS 534 report
 * circulations. Subclasses pass the document types a receipt may refer to. This class fixes the
 * receipt document URN and resolves circulations through IFns534ReportManager. The receipt
 * handling itself lives in Fns534BaseDeliveryNotificationPackageReceiver.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534
{
	public abstract class Fns534DeliveryNotificationPackageReceiver : Fns534BaseDeliveryNotificationPackageReceiver<IFns534ReportDC>
	{
		protected Fns534DeliveryNotificationPackageReceiver([NotNull] IDCManager dcManager, [NotNull] IFns534ReportManager fns534ReportManager, [NotNull] IFns534DocumentReceiver documentReceiver, IFns534DCDocumentProvider documentProvider, params Type[] parentDocumentTypes)
			: base(dcManager, documentReceiver, documentProvider, parentDocumentTypes)
		{
			// Null is rejected at construction, so FindDC never dereferences a missing manager.
			if(fns534ReportManager == null)
				throw new ArgumentNullException("fns534ReportManager");
			this.fns534ReportManager = fns534ReportManager;
		}

		protected override IFns534ReportDC ReceiveTransaction(KE.API.TransportObjects.TransportPackage.ExternPackage package, Data.Infos.PackageInfo packageInfo, IFns534ReportDC dc, IAccount account)
		{
			// Adds the receipt document URN and hands off to the base overload, which does the
			// actual work.
			return ReceiveTransaction(package, packageInfo, dc, "urn:document:report534-receipt", account);
		}

		protected override IFns534ReportDC FindDC(Guid dcId)
		{
			return fns534ReportManager.Find(dcId);
		}

		readonly IFns534ReportManager fns534ReportManager;
	}
}
