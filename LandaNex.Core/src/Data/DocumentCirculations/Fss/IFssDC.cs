/*
 * Contract for an Fss document circulation with a main document, exposing its report,
 * organization, settable status and FssId.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss
{
    public interface IFssDC : IDCWithMainDocument, IOrganizationInspectionSubjectsProvider
    {
        IFssReportDocument GetReport();
        IOrganization GetOrganization();
        FssDCStatus Status { get; set; }
        string FssId { get; set; }
    }
}
