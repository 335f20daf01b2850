/*
 * Builds the list-view record for one Fns534 submission document circulation, either from a row of
 * the SQL query defined by Fns534SubmissionTable or from a loaded IFns534SubmissionDC object. Both
 * constructors fill the same read-only properties, derive the UI status from the raw status and
 * extend the inherited error flag. Every Can* property and IsArchivable passes the stored Status
 * to Fns534SubmissionAvailability, so the view never rereads the circulation.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Fns534Submission
{
    internal class Fns534SubmissionDCViewDescriptor : DCViewDescriptor, IFns534SubmissionDCViewDescriptor, IHasPrintStatus
    {
        /// <summary>
        /// Reads each value through the ScalarReturn that the same table instance registered, so
        /// the retriever must wrap a row produced by that table's query.
        /// </summary>
        public Fns534SubmissionDCViewDescriptor(IRowValuesRetriever retriever, Fns534SubmissionTable table) : base(retriever, table)
        {
            BeginPeriod = retriever.Get<DateTime>(table.BeginPeriod);
            EndPeriod = retriever.Get<DateTime>(table.EndPeriod);
            // The column is registered as UInt16, so it is read as ushort and then cast to the
            // enum; DCUIStatus has to be computed after Status is set.
            Status = (Fns534SubmissionDCStatus) retriever.Get<ushort>(table.Status);
            DCUIStatus = CommonDCStatusConvertersFacade.GetDCStatus(Status);
            FormName = retriever.Get<string>(table.FormName);
            IfnsCode = retriever.Get<string>(table.IfnsCode);
            Knd = retriever.Get<string>(table.Knd);
            PrizVidDok = retriever.Get<string>(table.PrizVidDok);
            SubmissionInn = retriever.Get<string>(table.SubmissionInn);
            SubmissionKpp = retriever.Get<string>(table.SubmissionKpp);
            TaxPayerFullName = retriever.Get<string>(table.TaxPayerFullName);
            TerritorialInspectionCode = retriever.Get<string>(table.TerritorialInspCode);

            // Keeps whatever error flag the base constructor set and also marks the record as
            // erroneous when delivery failed.
            HasErrors = HasErrors ||
					(Status == Fns534SubmissionDCStatus.DeliveryFailed);

            // The print document is left-joined, so this column is null when the submission has no
            // printed form; null becomes the enum value cast from 0.
            var printStatus = retriever.Get<int?>(table.PrintDocumentStatus); 
            PrintStatus = (PrintFormStatus)(printStatus ?? 0);
        }

        /// <summary>
        /// Reads the submission document once and copies its fields, so the values come from the
        /// same document the SQL path selects.
        /// </summary>
        public Fns534SubmissionDCViewDescriptor(IFns534SubmissionDC dc) : base(dc)
        {
            var submission = dc.GetSubmission();

            BeginPeriod = submission.ReportingPeriodStart;
            EndPeriod = submission.ReportingPeriodFinish;
            Status = dc.Status;
            DCUIStatus = CommonDCStatusConvertersFacade.GetDCStatus(Status);
            FormName = submission.FormName;
            Knd = submission.Knd;
            IfnsCode = submission.IfnsCode;
            PrizVidDok = submission.PrizVidDok;
            SubmissionInn = submission.Inn;
            SubmissionKpp = submission.Kpp;
            TaxPayerFullName = submission.TaxPayerFullName;
            // Null when the circulation has no territorial inspection, matching the null that the
            // left join gives on the row path.
            TerritorialInspectionCode = dc.TerritorialInspection?.SubjectId;
            
            HasErrors = HasErrors ||
                        (Status == Fns534SubmissionDCStatus.DeliveryFailed);

	        var printDocument = submission.PrintedFormDocument;
	        // When there is no printed form document the status is PrintFormStatus.None.
	        PrintStatus = printDocument?.Status ?? PrintFormStatus.None;
        }

        public override DCType DCType
        {
            get { return DCType.Fns534Submission; }
        }

        public override bool CanCheck
        {
            get { return Fns534SubmissionAvailability.CanCheck(Status); }
        }

        public override bool CanSend
        {
			get { return Fns534SubmissionAvailability.CanSend(Status); }
        }

        public override bool CanRemove
        {
            get { return Fns534SubmissionAvailability.CanRemove(Status); }
        }

        public override bool CanPrint
        {
            get { return Fns534SubmissionAvailability.CanPrint(Status); }
        }

        /// <summary>
        /// Never auto-archived, whatever the status.
        /// </summary>
        public override bool IsAutoArchivable
        {
            get { return false; }
        }

        public override bool IsArchivable
        {
            get { return Fns534SubmissionAvailability.IsArchivable(Status); }
        }

        public DateTime BeginPeriod { get; }
        public DateTime EndPeriod { get; }
        public Fns534SubmissionDCStatus Status { get; }
        public string FormName { get; }
        public string IfnsCode { get; }
        public string Knd { get; }
        public string PrizVidDok { get; }
        public string SubmissionInn { get; }
        public string SubmissionKpp { get; }
        public string TaxPayerFullName { get; }
        public string TerritorialInspectionCode { get; }
        public PrintFormStatus PrintStatus { get; }
    }
}
