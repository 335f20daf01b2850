/*
 * Provides the list-view descriptor and query for MNS report circulations, which reuse the Fns534
 * status enum and availability rules but are read-only in the list. MnsReportTable selects the
 * shared report columns plus status for circulations of type MNSReportDC.
 * MnsReportDCViewDescriptor turns each row, or a loaded IMNSReportDC, into status, UI status and
 * action flags.
 */
using NHibernate;
using NHibernate.Loader.Custom;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;
using System;
using System.Linq;
using IReport = TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport.IReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.FnsReport
{
    /// <summary>
    /// State is set only in the constructors, and Fns534Status has a private setter. Unlike the
    /// Fns534 descriptor, neither constructor extends HasErrors, and the MNS query carries no error
    /// document count.
    /// </summary>
    [Immutable]
    internal class MnsReportDCViewDescriptor : FnsReportDCViewDescriptor, IMnsReportDCViewDescriptor
    {
        /// <summary>
        /// Row path: the status column is read as a ushort, cast to Fns534ReportDCStatus, then
        /// mapped to the UI status through the same converter the Fns534 descriptor uses.
        /// </summary>
        public MnsReportDCViewDescriptor(IRowValuesRetriever retriever, MnsReportTable table)
            : base(retriever, table)
        {
            Fns534Status = (Fns534ReportDCStatus)retriever.Get<ushort>(table.Status);
            DCUIStatus = CommonDCStatusConvertersFacade.GetDCStatus(Fns534Status);
        }

        public MnsReportDCViewDescriptor(IMNSReportDC dc)
            : base(dc)
        {
            Fns534Status = dc.Fns534Status;
            DCUIStatus = CommonDCStatusConvertersFacade.GetDCStatus(Fns534Status);
        }

        /// <summary>
        /// Checking, sending and removal are disabled in every status; printing and archiving
        /// follow Fns534ReportDCAvailability for the current status.
        /// </summary>
        public override bool CanCheck => false;
        public override bool CanSend => false;
        public override bool CanRemove => false;
        public override bool CanPrint => Fns534ReportDCAvailability.CanPrint(Fns534Status);
        public override bool IsAutoArchivable => Fns534ReportDCAvailability.IsAutoArchivable(Fns534Status);
        public override bool IsArchivable => Fns534ReportDCAvailability.IsArchivable(Fns534Status);
        public Fns534ReportDCStatus Fns534Status { get; private set; }
    }

    /// <summary>
    /// The SQL inner-joins the 'Report' document, so a circulation without one yields no row. All
    /// other joins are left joins and leave their columns null when nothing matches. The {0} slot
    /// takes an extra condition joined with and.
    /// </summary>
    internal class MnsReportTable : FnsReportTable
    {
        public MnsReportTable()
        {
            Status = CreateScalarReturn(NHibernateUtil.UInt16, "status");
        }


        public ScalarReturn Status { get; private set; }
        // ReSharper disable once StringLiteralTypo
        public override string GetSqlRequestTemplate()
            => @"
select

dc.id,
dc.creatorId as creatorId,
dc.isarchived as isarchived,
dc.isread as isread,
dc.sendtime as sendtime,
dc.status as status,
dc.createtime as createtime,
organization.OrganizationId as orgId,
organization.Title as orgTitle,
opMeta.Value as opName,
inspection_subject.subjectid as inspCode,
report.formname as formname,
report.beginPeriod as beginperiod,
report.endPeriod as endperiod,
report.fns_contentlength as contentlength,
report.fns_knd as knd,
report.fns_prizviddok as prizviddok,
report.fns_ifnsCode as idpol,
territorialinspection_subject.subjectid as terrInspCode,
report.fns_inn as reportInn,
report.fns_kpp as reportKpp,
report.fns_FullName as reportFullName,
badDCInfos.id as criticalBadDCInfoId,
printDocument.PrintedForm_Status as printDocumentStatus

from dcs dc

join documents report on (report.dcid = dc.id and report.DocumentType = 'Report')
left join subjects inspection_subject on inspection_subject.id = dc.inspectionId
left join organizations organization on organization.id = dc.organizationId
left join subjects territorialinspection_subject on territorialinspection_subject.id = dc.territorialinspectionid
left join badDCInfos on badDCInfos.documentCirculationId = dc.id and badDCInfos.IsCritical = 1
left join dcMetaInfos opMeta on opMeta.dcId = dc.id and opMeta.name = 'UserFullname'
left join documents printDocument on (printDocument.dcid = dc.id and printDocument.ParentDocumentId = report.Id and printDocument.DocumentType = 'PrintedFormDocument')

where dc.DCType = 'MNSReportDC' and {0}";
    }
}
