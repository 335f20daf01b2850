/*
 * Models a report circulation to the pension fund: a status that drives its UI state and allowed
 * actions, the organization and inspection, and summary values copied from its bunch documents.
 * Each added bunch overwrites the stored registration number, and overwrites the reporting period
 * when it has one. FormType and CorrectionType come from a type descriptor that is built from the
 * bunches on first use and then cached. The static Field objects describe members by name and
 * type.
 */
#region
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;
#endregion

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    [DCType(DCType.Pfr)]
    public class PFRReportDC : DC, IPFRReportDC
    {
        [OnlyForNHibernate]
        protected PFRReportDC() {}

        public PFRReportDC(Guid id, DateTime createTime)
            : base(id, createTime)
        {
        }

        /// <summary>
        /// UI status and the remove, check and send availability all derive from status alone.
        /// </summary>
        public override DCUIStatus UIStatus => UIStatuses.CommonDCStatusConvertersFacade.GetDCStatus(status);

        public override bool CanRemove => PFRReportDCAvailability.CanRemove(status);

        public override bool CanCheck => PFRReportDCAvailability.CanCheck(status);

        public override bool CanSend => PFRReportDCAvailability.CanSend(status);

        /// <summary>
        /// An empty circulation returns empty strings without building the type descriptor.
        /// </summary>
        public string FormType => this.IsEmpty()
                                      ? string.Empty
                                      : TypeDescriptor.FormType;

        public string CorrectionType => this.IsEmpty()
                                            ? string.Empty
                                            : TypeDescriptor.CorrectionType;

        public PFRReportDCStatus StatusEnum
        {
            get => status;
            set => status = value;
        }

        public string PfrRegistrationNumber
        {
            get => pfrRegistrationNumber;
            set => pfrRegistrationNumber = value;
        }

        public LandaNexDatePeriod ReportingPeriod
        {
            // Returns null unless both ends of the period are stored.
            get
            {
                if (periodOtchFinish == null || periodOtchStart == null)
                    return null;
                return new LandaNexDatePeriod
                    {
                        Begin = periodOtchStart.Value,
                        End = periodOtchFinish.Value
                    };
            }
        }

        public IPFRBunchDocument[] GetReports()
        {
            return GetDocuments<IPFRBunchDocument>();
        }

        public PFRInspection PfrInspection { get; set; }

        public IPFROrganization PfrOrganization
        {
            get => pfrOrganization;
            set => pfrOrganization = value;
        }

        protected override IDocumentsAccessor CreateDocumentsAccessor(System.Collections.Generic.IList<IDocument> documents)
        {
            return new PfrDCDocumentsAccessor(this, documents);
        }

        /// <summary>
        /// Base handling runs first. A bunch overwrites the registration number even when its own
        /// is null, but changes the period only when it has one, so with several bunches the last
        /// one added wins for each field.
        /// </summary>
        protected override void AddDocumentInternal(IDocument document)
        {
            base.AddDocumentInternal(document);
            if (document is IPFRBunchDocument pfrDocument)
            {
                var reportingPeriod = pfrDocument.ReportingPeriod;
                if (reportingPeriod != null)
                {
                    periodOtchStart = reportingPeriod.Begin;
                    periodOtchFinish = reportingPeriod.End;
                }
                pfrRegistrationNumber = pfrDocument.PfrRegistrationNumber;
            }
        }

        protected override TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.IOrganization OrganizationInner => pfrOrganization;

        /// <summary>
        /// Built from GetBunches on the first read and then stored. Later reads reuse it even if
        /// bunches are added afterwards.
        /// </summary>
        private IPfrBunchTypeDescriptor TypeDescriptor
        {
            get
            {
                var result = typeDescriptor ?? new PfrBunchTypeDescriptorCreator().GetDCSummaryTypeDescriptor(this.GetBunches());
                typeDescriptor = result;
                return result;
            }
        }

        /// <summary>
        /// nameof ties each descriptor to its field's name, so a rename keeps them in step. The
        /// status is described as int although it is stored as the enum.
        /// </summary>
        public static readonly Field StatusField = new(typeof(PFRReportDC), nameof(status), typeof(int));
        public static readonly Field PfrRegistrationNumberField = new(typeof(PFRReportDC), nameof(pfrRegistrationNumber), typeof(string));
        public static readonly Field PeriodOtchStartField = new(typeof(PFRReportDC), nameof(periodOtchStart), typeof(DateTime));
        public static readonly Field PeriodOtchFinishField = new(typeof(PFRReportDC), nameof(periodOtchFinish), typeof(DateTime));
        public static readonly Field PfrInspectionField = new(typeof(PFRReportDC), nameof(PfrInspection), typeof(PFRInspection));

        private PFRReportDCStatus status;
        private IPFROrganization pfrOrganization;
        private string pfrRegistrationNumber;
        /// <summary>
        /// Nullable, so a circulation with no reporting period yet can be told apart.
        /// </summary>
        private DateTime? periodOtchStart;
        private DateTime? periodOtchFinish;
        [CanBeNull] private IPfrBunchTypeDescriptor typeDescriptor;
    }
}
