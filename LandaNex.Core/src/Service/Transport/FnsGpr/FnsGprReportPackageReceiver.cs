/*
 * Creates a report circulation from an incoming report package, or returns the existing one. When
 * no circulation exists for the package's DCId, Receive decrypts and decompresses the "report"
 * document and creates the circulation from it and the package time. It then assigns account and
 * organization, imports signatures onto the report and sets the status to Sent. If an "info"
 * document is present, it also stores the file name that document carries. GetActuality treats
 * every such package as actual.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

using TelnoVik.GARLENOR.Channel.Format4;

using DCStatus = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.Fns534ReportDCStatus;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr
{
    internal class FnsGprReportPackageReceiver : IFnsGprPackagesReceiver
    {
        public FnsGprReportPackageReceiver(
            [NotNull] IFnsGprPackageParser packageParser,
            [NotNull] IFnsGprReceiverDCHelper dcHelper,
            [NotNull] IFnsGprReceiverSubjectHelper subjectHelper)
        {
            if (packageParser == null)
                throw new ArgumentNullException("packageParser");
            if (dcHelper == null)
                throw new ArgumentNullException("dcHelper");
            if (subjectHelper == null)
                throw new ArgumentNullException("subjectHelper");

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
            // A circulation already found for this DCId is returned untouched, so receiving the
            // same report package again changes nothing.
            var mnsReportDC = dcHelper.FindDC(package.DCId);
            if (mnsReportDC == null)
            {
                var reportDocument = package.GetPackageDocument("report");
                var dataWithSize = packageParser.DecryptAndDecompressContent(package, reportDocument, account.Certificate);

                IDocumentProxy reportDocumentProxy = DocumentProxyFactory.Create(reportDocument.Id, dataWithSize);
                DateTime loadFromGnivcDateTime = packageInfo.PackageDateTime;
                mnsReportDC = dcHelper.CreateDC(package.DCId, loadFromGnivcDateTime, reportDocumentProxy);
                // Account and organization are assigned right after creation, before signatures
                // and status are set.
                subjectHelper.GetAccountAndOrganizationAndAssignTo(mnsReportDC);
                // GetReport returns the report created by CreateDC just above, so signatures can
                // only be imported after that step.
                packageParser.ImportSignatures(package, mnsReportDC.GetReport());
                dcHelper.ChangeStatus(mnsReportDC, DCStatus.Sent);

                // The info document is optional: FindPackageDocument is checked for null, and
                // without the document no file name is assigned.
                var infoDocument = package.FindPackageDocument("info");
                if (infoDocument != null)
                {
                    var infoDecompressedContent = infoDocument.GetDecompressedContent();
                    var infoContent = infoDecompressedContent.TailToArray();
                    var info = new ReportInfoDocumentSerializer().DeSerialize(infoContent);
                    dcHelper.AssignFileName(mnsReportDC, info.FileName);
                }
            }
            return mnsReportDC;
        }

        [NotNull] private readonly IFnsGprPackageParser packageParser;
        [NotNull] private readonly IFnsGprReceiverDCHelper dcHelper;
        [NotNull] private readonly IFnsGprReceiverSubjectHelper subjectHelper;
    }
}
