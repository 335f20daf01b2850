/*
 * Strips confirmation packages of the MNS report circulation. The shared MNSReportPackageStripper
 * logic gathers the document, signatures and subject ids, and this subclass swaps in its own info
 * type and initialization so the confirmation's transfer time is also captured.
 */
using System;
using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PackageStrippers
{
    internal class MNSReportConfirmationPackageStripper : MNSReportPackageStripper
    {
        public MNSReportConfirmationPackageStripper()
            : base(MNSReportDC.TransactionTypes.Confirmation, MNSReportDC.DocumentTypes.Confirmation)
        {
        }

        protected override Type TransactionInfoType()
        {
            return typeof(MNSReportConfirmationTransactionInfo);
        }

        protected override void InitializeTransactionInfo(
            TransactionInfo transactionInfo, Package package, PackageDocument document,
            CryptographyType cryptographyType, TypedSignature[] typedSignatures,
            string organizationId, string providerId, string inspectionId)
        {
            var mnsReportConfirmationTransactionInfo = (MNSReportConfirmationTransactionInfo)transactionInfo;
            // The transferingDateTime attribute of the document data must match the fixed pattern
            // year.month.day hours:minutes:seconds in 24-hour form.
            var transferingDateTime = DateTimeFormats.FromString(document.Data.GetAttribute("transferingDateTime"), "yyyy.MM.dd HH:mm:ss");
            mnsReportConfirmationTransactionInfo.Initialize(document.Id, document.ContentBytes, transferingDateTime,
                cryptographyType, organizationId, providerId, typedSignatures);
        }
    }
}
