/*
 * Forwards the FNS GPR receiver's document-circulation operations to an IMNSReportManager. Every
 * method passes its arguments straight to that manager, so lookup, creation, attaching
 * confirmations, protocols and notifications, file-name assignment and status changes all act on
 * MNSReportDC records that the manager keeps. The only state the helper holds is the manager
 * reference set once at construction.
 */
using System;

using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr
{
    internal sealed class FnsGprReceiverDCHelper : IFnsGprReceiverDCHelper
    {
        /// <summary>
        /// The null check runs at construction, so a missing manager fails here rather than on the
        /// first forwarded call.
        /// </summary>
        public FnsGprReceiverDCHelper([NotNull] IMNSReportManager mnsReportManager)
        {
            if (mnsReportManager == null)
                throw new ArgumentNullException("mnsReportManager");

            this.mnsReportManager = mnsReportManager;
        }

        public MNSReportDC GetDC(Package package)
        {
            // The circulation is resolved from the package's DCId, so the package must already
            // carry the identifier of an existing circulation.
            return mnsReportManager.Get(package.DCId);
        }

        public MNSReportDC FindDC(Guid dcId)
        {
            return mnsReportManager.Find(dcId);
        }

        public MNSReportDC CreateDC(Guid dcId, DateTime createTime, IDocumentProxy reportProxy)
        {
            // The manager takes the proxy before the time, which is the reverse of this method's
            // parameter order.
            return mnsReportManager.Create(dcId, reportProxy, createTime);
        }

        public void AddConfirmation(MNSReportDC dc, IDocumentProxy confirmationProxy, DateTime packageDateTime)
        {
            // The package time is passed for both time arguments of the manager's AddConfirmation,
            // so the two times stored for the confirmation always match.
            mnsReportManager.AddConfirmation(dc, confirmationProxy, packageDateTime, packageDateTime);
        }

        public Protocol AddProtocol(MNSReportDC dc, IDocumentProxy documentProxy, DateTime createTime)
        {
            return mnsReportManager.AddProtocol(dc, documentProxy, createTime);
        }

        public void AddNotification(MNSReportDC dc, IDocumentProxy documentProxy, DateTime createTime)
        {
            mnsReportManager.AddNotification(dc, documentProxy, createTime);
        }

        public void AssignFileName(MNSReportDC dc, string fileName)
        {
            mnsReportManager.AssignFileName(dc, fileName);
        }

        /// <summary>
        /// This accepts any IFnsReportDC, not only an MNSReportDC, and passes it unchanged to the
        /// manager.
        /// </summary>
        public void ChangeStatus(IFnsReportDC dc, Fns534ReportDCStatus status)
        {
            mnsReportManager.ChangeStatus(dc, status);
        }

        private readonly IMNSReportManager mnsReportManager;
    }
}
