/*
 * Strips report packages of the MNS report circulation with the shared MNSReportPackageStripper
 * logic, fixed to the Report transaction and document types and producing
 * MNSReportReportTransactionInfo objects.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PackageStrippers
{
    internal class MNSReportReportPackageStripper : MNSReportPackageStripper
    {
        public MNSReportReportPackageStripper()
            : base(MNSReportDC.TransactionTypes.Report, MNSReportDC.DocumentTypes.Report)
        {
        }

        protected override Type TransactionInfoType()
        {
            return typeof(MNSReportReportTransactionInfo);
        }
    }
}
