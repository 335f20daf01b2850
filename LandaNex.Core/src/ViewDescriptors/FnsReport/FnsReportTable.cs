/*
 * Registers the report columns shared by the MNS and Fns534 queries. Each subclass adds its status
 * column and supplies SQL whose aliases include every name registered here. Values are later read
 * by passing these ScalarReturn objects to a row retriever.
 */
using NHibernate;
using NHibernate.Loader.Custom;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.FnsReport
{
    internal abstract class FnsReportTable : DCTable
    {
        protected FnsReportTable()
        {
            FormName = CreateScalarReturn(NHibernateUtil.String, "formName");
            BeginPeriod = CreateScalarReturn(NHibernateUtil.DateTime, "beginperiod");
            EndPeriod = CreateScalarReturn(NHibernateUtil.DateTime, "endperiod");
            // contentlength comes from report.fns_contentlength in both queries and is read as an
            // unsigned 32-bit size.
            Size = CreateScalarReturn(NHibernateUtil.UInt32, "contentlength");
            KND = CreateScalarReturn(NHibernateUtil.String, "knd");
            PrizVidDok = CreateScalarReturn(NHibernateUtil.String, "prizviddok");
            IdPol = CreateScalarReturn(NHibernateUtil.String, "idpol");
            TerritorialInspCode = CreateScalarReturn(NHibernateUtil.String, "terrInspCode");
            ReportInn = CreateScalarReturn(NHibernateUtil.String, "reportInn");
            ReportKpp = CreateScalarReturn(NHibernateUtil.String, "reportKpp");
            ReportFullName = CreateScalarReturn(NHibernateUtil.String, "reportFullName");
            // printDocumentStatus comes from a left join on the printed form document whose parent
            // is the report, so it is null when the report has no printed form.
            PrintDocumentStatus = CreateScalarReturn(NHibernateUtil.Int32, "printDocumentStatus");
        }

        public ScalarReturn FormName { get; private set; }
        public ScalarReturn BeginPeriod { get; private set; }
        public ScalarReturn EndPeriod { get; private set; }
        public ScalarReturn Size { get; private set; }
        public ScalarReturn KND { get; private set; }
        public ScalarReturn PrizVidDok { get; private set; }
        public ScalarReturn IdPol { get; private set; }
        public ScalarReturn TerritorialInspCode { get; private set; }
        public ScalarReturn ReportInn { get; private set; }
        public ScalarReturn ReportKpp { get; private set; }
        public ScalarReturn ReportFullName { get; private set; }
        public ScalarReturn PrintDocumentStatus { get; private set; }
    }
}
