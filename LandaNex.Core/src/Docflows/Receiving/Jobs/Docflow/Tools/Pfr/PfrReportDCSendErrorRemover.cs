/*
 * Deletes the PFR send error documents attached to a PFR report DC through the DC manager. If the
 * deletion fails, it logs the error and does not throw, so the caller carries on either way.
 */
using System;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Pfr
{
    public class PfrReportDCSendErrorRemover : IPfrReportDCSendErrorRemover
    {
        public PfrReportDCSendErrorRemover([NotNull] IDCManager dcManager)
        {
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
        }

        public void TryRemovePFRSendErrorDocuments(IPFRReportDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            // Any exception from the removal is caught, logged with the account, organization and
            // DC identifiers, and swallowed. A normal return therefore does not show whether the
            // documents were actually removed.
            try
            {
                dcManager.RemoveDocuments<PFRSendErrorDocument>(dc);
            }
            catch (Exception ex)
            {
                // The account is read with null-conditional access, so a DC without an account is
                // still logged, with empty user fields.
                var account = dc.Account;
                var organizationId = dc.PfrOrganization.OrganizationId;
                var dcInfo = $"PortalUserId='{account?.PortalUserId}', AbonentId='{account?.AbonentId}', UserId='{account?.UserId}', OrganizationId='{organizationId}', DCId='{dc.Id}'";
                log.Error("Ошибка при попытке удалить сообщения об ошибке отправки пачки ПФР из БД. " + dcInfo, ex);
            }
        }

        private readonly IDCManager dcManager;
        private static readonly ILog log = LogManager.GetLogger("");
    }
}
