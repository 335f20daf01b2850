/*
 * Loads list-view descriptors for circulations of type FssDC. FssDescriptorsFactory hands the base
 * Select one FssTable and a lambda that wraps each result row in a RowValuesRetriever for
 * FssDCViewDescriptor. FssTable registers the column aliases and provides the SQL whose select
 * list carries them.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Fss
{
    public class FssDescriptorsFactory : DCViewDescriptorsFactory
    {
        /// <summary>
        /// One query covers all FSS circulations, so dcIds, onlyActive and userId are passed
        /// through unchanged to the base Select.
        /// </summary>
        protected override IList<IDCViewDescriptor> Select(
            INHibernateService nHibernateService,
            IList<Guid> dcIds,
            bool onlyActive,
            Guid? userId
            )
        {
            // The table is created once per call and captured by the lambda, so every descriptor
            // built in this call reads its values through the same ScalarReturn objects.
            var table = new FssTable();
            return Select(nHibernateService, table,
                          objects =>
                                  new FssDCViewDescriptor(
                                  new RowValuesRetriever(table, objects),
                                  table),
                          dcIds, onlyActive, userId);
        }
    }

    internal class FssTable : DCTable
    {
        public FssTable()
        {
            // Each alias passed here also appears as a column alias in the SQL template; status is
            // read as an unsigned 16-bit value.
            Status = CreateScalarReturn(NHibernate.NHibernateUtil.UInt16, "status");
            ReportId = CreateScalarReturn(NHibernate.NHibernateUtil.String, "reportId");
            FssRegistrationNumber = CreateScalarReturn(NHibernate.NHibernateUtil.String, "regNumber");
            FssDopRegistrationNumber = CreateScalarReturn(NHibernate.NHibernateUtil.String, "dopNumber");
            BeginPeriod = CreateScalarReturn(NHibernate.NHibernateUtil.DateTime, "beginPeriod");
            EndPeriod = CreateScalarReturn(NHibernate.NHibernateUtil.DateTime, "endPeriod");
            SubordinateCode = CreateScalarReturn(NHibernate.NHibernateUtil.String, "subordinateCode");
            // inn and kpp come from the organizations table, not from the report document, so they
            // are null when the circulation has no organization.
            OrgInn = CreateScalarReturn(NHibernate.NHibernateUtil.String, "inn");
            OrgKpp = CreateScalarReturn(NHibernate.NHibernateUtil.String, "kpp");
            NumCorr = CreateScalarReturn(NHibernate.NHibernateUtil.String, "numCorr");
            // printDocumentStatus comes from a printed form document of the circulation. Unlike
            // the Fns report queries, this join is not tied to the report document.
            PrintDocumentStatus = CreateScalarReturn(NHibernate.NHibernateUtil.Int32, "printDocumentStatus");
            // fssId is read from the circulation row (dc.Fss_FssId), so it is filled even when no
            // report document exists.
            FssId = CreateScalarReturn(NHibernate.NHibernateUtil.String, "fssId");
            FormName = CreateScalarReturn(NHibernate.NHibernateUtil.String, "formName");
        }

        /// <summary>
        /// Get-only properties: every column is fixed once the constructor has run.
        /// </summary>
        public NHibernate.Loader.Custom.ScalarReturn Status { get; }
        public NHibernate.Loader.Custom.ScalarReturn ReportId { get; }
        public NHibernate.Loader.Custom.ScalarReturn FssRegistrationNumber { get; }
        public NHibernate.Loader.Custom.ScalarReturn FssDopRegistrationNumber { get; }
        public NHibernate.Loader.Custom.ScalarReturn BeginPeriod { get; }
        public NHibernate.Loader.Custom.ScalarReturn EndPeriod { get; }
        public NHibernate.Loader.Custom.ScalarReturn SubordinateCode { get; }
        public NHibernate.Loader.Custom.ScalarReturn OrgInn { get; }
        public NHibernate.Loader.Custom.ScalarReturn OrgKpp { get; }
        public NHibernate.Loader.Custom.ScalarReturn NumCorr { get; }
        public NHibernate.Loader.Custom.ScalarReturn PrintDocumentStatus { get; }
        public NHibernate.Loader.Custom.ScalarReturn FssId { get; }
        public NHibernate.Loader.Custom.ScalarReturn FormName { get; }


        /// <summary>
        /// The report document is left-joined, so an FssDC circulation without an
        /// 'FssReportDocument' still yields a row, with null report columns such as reportId,
        /// regNumber, the periods and formName. Rows come back ordered by dc.id, and the {0} slot
        /// takes an extra condition joined with and.
        /// </summary>
        public override string GetSqlRequestTemplate()
            => @"
select
dc.id as id,
dc.creatorId as creatorId,
dc.isarchived as isarchived,
dc.isread as isread,
dc.createTime as createTime,
dc.sendtime as sendtime,
dc.status as status,
dc.Fss_FssId as fssId,
insp_subj.subjectid as inspCode,
organization.OrganizationId as orgId,
organization.Title as orgTitle,
opMeta.Value as opName,
report.fss_reportid as reportId,
report.fss_regnumber as regNumber,
report.fss_dopnumber as dopNumber,
report.beginperiod as beginPeriod,
report.endperiod as endPeriod,
report.fss_subordinatecode as subordinatecode,
report.fss_numCorr as numCorr,
report.formname as formName,
organization.inn as inn,
organization.Kpp as kpp,
badDCInfos.id as criticalBadDCInfoId,
printDocument.PrintedForm_Status as printDocumentStatus

from dcs dc
left join documents report on (report.dcid = dc.id and report.documenttype = 'FssReportDocument')
left join documents deliveryNotification on (deliveryNotification.dcid = dc.id and deliveryNotification.documenttype = 'FssDeliveryNotificationDocument')
left join subjects insp_subj on insp_subj.id = dc.inspectionid
left join organizations organization on organization.id = dc.OrganizationId
left join badDCInfos on badDCInfos.documentCirculationId = dc.id and badDCInfos.IsCritical = 1
left join dcMetaInfos opMeta on opMeta.dcId = dc.id and opMeta.name = 'UserFullname'
left join documents printDocument on (printDocument.dcid = dc.id and printDocument.DocumentType = 'PrintedFormDocument')

where dc.DCType = 'FssDC' and {0}

order by dc.id";
    }
}
