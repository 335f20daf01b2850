/*
 * Assigns inspection ids to an MNS report container, and checks or assigns the account and
 * organization it belongs to.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr
{
    public interface IFnsGprReceiverSubjectHelper
    {
        void AssignInspections([NotNull] MNSReportDC dc, string inspectionId, string terrInspectionId);
        void CheckAccountAndOrganizationIsAssignedTo([NotNull] MNSReportDC dc);
        /// <summary>
        /// Despite the Get prefix, this method returns nothing.
        /// </summary>
        void GetAccountAndOrganizationAndAssignTo([NotNull] MNSReportDC dc);
    }
}
