/*
 * An FSS document circulation whose availability flags and UI status are all derived from Status,
 * through FssDCAvailability and the common status converter. Changing Status therefore changes
 * whether the circulation may be removed, checked or sent. The report returned by GetReport also
 * serves as MainDocument.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss
{
    using System;

    using JetBrains.Annotations;

    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
    using TelnoVik.GARLENOR.LandaNex.Tools;
    using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

    [DCType(Core.Data.DocumentCirculations.DCType.Fss)]
    public class FssDC : DC, IFssDC
    {
        public FssDC(Guid id, DateTime createTime)
            : base(id, createTime)
        {
        }

        [OnlyForNHibernate]
        private FssDC()
        {
        }

        public override bool CanRemove { get { return FssDCAvailability.CanRemove(Status); } }
        public override bool CanCheck { get { return FssDCAvailability.CanCheck(Status); } }
        public override bool CanSend { get { return FssDCAvailability.CanSend(Status); } }

        public override DCUIStatus UIStatus { get { return CommonDCStatusConvertersFacade.GetDCStatus(Status); } }

        public FssDCStatus Status { get; set; }

        public string FssId { get; set; }

        public IFssReportDocument GetReport()
        {
            return GetDocument<IFssReportDocument>();
        }

        /// <summary>
        /// Unlike the Organization property, which may return null, this accessor throws
        /// ApplicationException naming the circulation when no organization is set.
        /// </summary>
        public IOrganization GetOrganization()
        {
            if(Organization == null)
            {
                throw new ApplicationException(string.Format("Не задана организация для документооборота {0}", this));
            }
            return Organization;
        }

        public IOrganization Organization { get; set; }
        public Inspection Inspection { get; set; }

        public IDocument MainDocument { get { return GetReport(); } }

        /// <summary>
        /// Gives the base class the same Organization, without the null check.
        /// </summary>
        protected override IOrganization OrganizationInner { get { return Organization; } }
    }
}
