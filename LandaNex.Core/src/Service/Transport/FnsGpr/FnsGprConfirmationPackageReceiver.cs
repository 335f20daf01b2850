/*
 * Handles an incoming confirmation package for an existing report circulation. Receive finds the
 * circulation through the DC helper and wraps the decompressed "confirmation" document in a proxy.
 * It reads the "confirmationDescription" document for inspection codes and the transfer time. It
 * then assigns inspections, attaches the confirmation, imports the package signatures onto it and
 * sets the status to Sent. GetActuality reports every such package as actual.
 */
using System;

using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

using DCStatus = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.Fns534ReportDCStatus;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr
{
    internal class FnsGprConfirmationPackageReceiver : IFnsGprPackagesReceiver
    {
        public FnsGprConfirmationPackageReceiver(
            [NotNull] IFnsGprPackageParser packageParser,
            [NotNull] IFnsGprReceiverDCHelper dcHelper,
            [NotNull] IFnsGprReceiverSubjectHelper subjectHelper)
        {
            if (packageParser == null)
                throw new ArgumentNullException("packageParser");
            if (dcHelper == null)
                throw new ArgumentNullException("dcHelper");
            if (subjectHelper == null)
                throw new ArgumentNullException("subjectHhelper");

            this.packageParser = packageParser;
            this.dcHelper = dcHelper;
            this.subjectHelper = subjectHelper;
        }

        public Actuality GetActuality(PackageInfo packageInfo)
        {
            return Actuality.IsActual;
        }

        public IDC Receive(
            Package package,
            PackageInfo packageInfo,
            IAccount account)
        {
            var mnsReportDC = dcHelper.GetDC(package);

            var confirmationDocument = package.GetPackageDocument("confirmation");
            var confirmationDecompressedContent = confirmationDocument.GetDecompressedContent();
            // The proxy takes the package document's own id, not a fresh Guid, as the id of the
            // stored confirmation.
            IDocumentProxy documentProxy = DocumentProxyFactory.Create(confirmationDocument.Id, confirmationDecompressedContent.TailToArray());

            ConfirmationDescription confirmationDescription = GetConfirmationDescription(package);
            // IdPol goes in as the inspection id and FinalIfnsCode as the territorial one,
            // following the parameter order of the subject helper's AssignInspections.
            subjectHelper.AssignInspections(mnsReportDC, confirmationDescription.IdPol, confirmationDescription.FinalIfnsCode);
            dcHelper.AddConfirmation(mnsReportDC, documentProxy, confirmationDescription.TransferringDateTime);
            // Signatures are imported after AddConfirmation because they go onto whatever
            // GetConfirmation returns, which must be the confirmation just attached.
            packageParser.ImportSignatures(package, mnsReportDC.GetConfirmation());
            // The status changes last, once the document and its signatures are in place.
            dcHelper.ChangeStatus(mnsReportDC, DCStatus.Sent);
            return mnsReportDC;
        }

        /// <summary>
        /// Deserializes the decompressed tail of the "confirmationDescription" document. The one
        /// result feeds both the inspection assignment and the confirmation timestamp.
        /// </summary>
        [NotNull]
        private static ConfirmationDescription GetConfirmationDescription([NotNull] Package package)
        {
            var confirmationDescription = package.GetPackageDocument("confirmationDescription");
            var confirmationDescriptionDecompressedContent = confirmationDescription.GetDecompressedContent();
            var serializer = new ConfirmationDescriptionDocumentSerializer();
            return serializer.DeSerialize(confirmationDescriptionDecompressedContent.TailToArray());
        }

        [NotNull] private readonly IFnsGprPackageParser packageParser;
        [NotNull] private readonly IFnsGprReceiverDCHelper dcHelper;
        [NotNull] private readonly IFnsGprReceiverSubjectHelper subjectHelper;
    }
}
