/*
 * Declares the FSS document-circulation manager on top of the generic DC manager. It creates a
 * circulation from a document proxy and a creation time, and picks a suitable account and
 * organization, optionally for a given organization id. It also assigns status, inspection,
 * organization and FSS id.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Fss
{
    public interface IFssManager : IDCManager<IFssDC>
    {
        IFssDC CreateNew(
            IDocumentProxy documentProxy,
            DateTime createTime);

        [NotNull]
        AccountAndOrganization<IOrganization> GetSuitableAccount([NotNull] IFssDC dc, Guid? organizationId = null);

        void ChangeStatus([NotNull] IFssDC dc, FssDCStatus status);

        void AssignInspection([NotNull] IFssDC dc);

        /// <summary>
        /// Passing null is allowed here, as it is for the FSS id below.
        /// </summary>
        void AssignOrganization([NotNull] IFssDC dc, [CanBeNull] AccountAndOrganization<IOrganization> accountAndOrganization);

        void AssignFssId([NotNull] IFssDC dc, [CanBeNull] string fssId);
    }
}
