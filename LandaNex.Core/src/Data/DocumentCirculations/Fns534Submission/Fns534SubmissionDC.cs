/*
 * A document circulation for a 534 submission, built on DC, whose behaviour turns on the Status
 * value. The CanRemove, CanCheck and CanSend overrides delegate to Fns534SubmissionAvailability,
 * and UIStatus delegates to CommonDCStatusConvertersFacade, so changing Status immediately changes
 * what they report. The submission document is the main document and supplies Inn and Kpp. The
 * warrant, protocols, date confirmation and delivery notifications are looked up among the
 * circulation's documents on every read rather than stored.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission
{
    /// <summary>
    /// Заявка по ТКС 534-го ФНС России
    /// </summary>
    [DCType(DCType.Fns534Submission)]
    public class Fns534SubmissionDC : DC, IFns534SubmissionDC
    {
        [OnlyForNHibernate]
        private Fns534SubmissionDC()
        {
        }

        public Fns534SubmissionDC(Guid guid, DateTime creationTime)
            : base(guid, creationTime)
        {
        }

        public Fns534SubmissionDCStatus Status { get; set; }

        public override DCUIStatus UIStatus
        {
            get { return CommonDCStatusConvertersFacade.GetDCStatus(Status); }
        }

        /// <summary>
        /// True for New, CheckProcessing, CheckedErrors, CheckedWarnings and CheckedOK. Any other
        /// status is removable only while the LandaNexAllowToDeleteLocalDC setting is on.
        /// </summary>
        public override bool CanRemove
        {
            get { return Fns534SubmissionAvailability.CanRemove(Status); }
        }

        public override bool CanCheck
        {
            get { return Fns534SubmissionAvailability.CanCheck(Status); }
        }

        /// <summary>
        /// Only CheckedOK or CheckedWarnings allow sending, while CanCheck is true only for New. A
        /// circulation in CheckedErrors therefore allows neither.
        /// </summary>
        public override bool CanSend
        {
            get { return Fns534SubmissionAvailability.CanSend(Status); }
        }

        public IDocument MainDocument
        {
            get { return GetSubmission(); }
        }

        /// <summary>
        /// Each access fetches the submission document again and reads its Inn; Kpp works the same
        /// way.
        /// </summary>
        public string Inn
        {
            get { return GetSubmission().Inn; }
        }

        public string Kpp
        {
            get { return GetSubmission().Kpp; }
        }

        public IOrganization Organization { get; set; }

        public Inspection Inspection { get; set; }

        public Inspection TerritorialInspection { get; set; }

        public IWarrantDocument Warrant
        {
            get { return FindDocument<WarrantDocument>(); }
        }

        public IProviderProtocol ProviderProtocol
        {
            get { return FindLatestDocument<ProviderProtocol>(); }
        }

        public IProviderProtocol WarrantProviderProtocol
        {
            get { return FindLatestDocument<WarrantProviderProtocolDocument>(); }
        }

        public DateConfirmationDocument DateConfirmation
        {
            get { return FindDocument<DateConfirmationDocument>(); }
        }

        public ErrorMessageDocument ErrorMessage { get; }

        public List<DeliveryNotificationDocument> DeliveryNotifications
        {
            get { return FindDocumentsTimeOrdered<DeliveryNotificationDocument>(); }
        }

        public IFns534SubmissionDocument GetSubmission()
        {
            return GetDocument<Fns534SubmissionDocument>();
        }

        protected override IOrganization OrganizationInner
        {
            get { return Organization; }
        }

        /// <summary>
        /// Static field descriptors that name Status, declared with type int, and Inspection on
        /// this type.
        /// </summary>
        public static readonly Field StatusField = new Field(typeof(Fns534SubmissionDC), "Status", typeof(int));
        public static readonly Field InspectionField = new Field(typeof(Fns534SubmissionDC), "Inspection", typeof(TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.Inspection));
    }
}
