/*
 * Handles format-4 FSS report packages but supports only date confirmations; Receive always throws
 * NotSupportedException. ReceiveDateConfirmation stores a confirmation document from the package's
 * confirmation item at most once per circulation, passing the account's certificate. When that
 * succeeds, it moves the circulation's send time to the package date.
 */
using System;
using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fss
{
    public class FssReportPackageReceiver : PackageFormat4Receiver, IFssReportPackageReceiver
    {
        public FssReportPackageReceiver([NotNull] IDCManager dcManager,
                                        [NotNull] ICertificateManager certificateManager,
                                        [NotNull] ISignaturesManager signaturesManager,
                                        [NotNull] ICryptServiceOld cryptService, [NotNull] IDocumentExporter documentExporter)
            : base(dcManager,
                   certificateManager,
                   signaturesManager,
                   cryptService,
                   SignatureTypeChecker.CreateCommon(), documentExporter)
        {
        }

        #region IFssReportPackageReceiver Members

        public IDC Receive(Package package, PackageInfo packageInfo, IAccount account)
        {
            throw new NotSupportedException();
        }

        public void ReceiveDateConfirmation(Package package, DateTime packageDateTime, IFssDC dc)
        {
            // An existing confirmation makes the call a no-op, so repeated deliveries of the same
            // package neither duplicate the document nor change the send time.
            if(dc.FindDocument<FssReportConfirmationDocument>()== null)
            {
                var doc = ReceiveDocument<FssReportConfirmationDocument>(dc, package, "confirmation", (documentContent, contentType) => new FssReportConfirmationDocument(dc, documentContent, packageDateTime), dc.GetAccount().Certificate, true);
                // A null result means nothing was received, and the send time is left as it was.
                if (doc != null)
                {
                    DCManager.UpdateSendTime(dc, packageDateTime);
                }
            }
        }

        #endregion
    }
}
