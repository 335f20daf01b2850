/*
 * Persistent SFR report circulation whose permissions and UI status are all derived from its
 * Status on each read. CanRemove, CanCheck and CanSend delegate to SfrReportDCAvailability, and
 * the UI status goes through the common converter facade. The main document is whatever
 * ISfrReportDocument the base class finds among its documents. The static Field descriptors name
 * Status and SfrInspection for queries built elsewhere.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.Sfr;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport
{
    [DCType(DCType.Sfr)]
    public class SfrReportDC : DC, ISfrReportDC
    {
        [OnlyForNHibernate]
        protected SfrReportDC()
        {
        }

        public SfrReportDC(Guid id, DateTime createTime) : base(id, createTime)
        {
        }

        /// <summary>
        /// Computed from Status on every read and not stored here, so setting Status is enough to
        /// change these answers.
        /// </summary>
        public override DCUIStatus UIStatus => CommonDCStatusConvertersFacade.GetDCStatus(Status);
        public override bool CanRemove => SfrReportDCAvailability.CanRemove(Status);
        public override bool CanCheck => SfrReportDCAvailability.CanCheck(Status);
        public override bool CanSend => SfrReportDCAvailability.CanSend(Status);
        public SfrReportDCStatus Status { get; set; }

        public ISfrReportDocument GetReport() => GetDocument<ISfrReportDocument>();

        /// <summary>
        /// Repeats the lookup on each access rather than holding a reference.
        /// </summary>
        public IDocument MainDocument => GetReport();
        public IOrganization Organization { get; set; }
        public SfrInspection SfrInspection { get; set; }

        /// <summary>
        /// Lets the base class reach the organization through this settable property.
        /// </summary>
        protected override IOrganization OrganizationInner => Organization;

        /// <summary>
        /// Status is described as int, matching an enum value stored as its number.
        /// </summary>
        public static readonly Field StatusField = new Field(typeof(SfrReportDC), nameof(Status), typeof(int));
        public static readonly Field SfrInspectionField = new Field(typeof(SfrReportDC), nameof(SfrInspection), typeof(SfrInspection));
    }

    /// <summary>
    /// These rules depend on the declaration order of SfrReportDCStatus: every status up to
    /// SendError still allows editing actions.
    /// </summary>
    public static class SfrReportDCAvailability
    {
        public static bool CanSend(SfrReportDCStatus status) => status <= SfrReportDCStatus.SendError;
        public static bool CanRemove(SfrReportDCStatus status) => status <= SfrReportDCStatus.SendError;
        public static bool CanCheck(SfrReportDCStatus status) => status <= SfrReportDCStatus.SendError;
        public static bool CanPrint(SfrReportDCStatus status) => true;
        public static bool IsAutoArchivable(SfrReportDCStatus status) => false;
        /// <summary>
        /// Only statuses from ProtocolPositive onward can be archived by hand. IsAutoArchivable is always
        /// false, so nothing is archived automatically.
        /// </summary>
        public static bool IsArchivable(SfrReportDCStatus status) => status >= SfrReportDCStatus.ProtocolPositive;
    }
}
