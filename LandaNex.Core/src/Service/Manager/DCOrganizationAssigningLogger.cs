/*
 * Writes an info log entry on whether a document circulation was bound to an organization, giving
 * the organization's GetInnKpp value, its id and its owner account.
 */
using System;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class DCOrganizationAssigningLogger : IDCOrganizationAssigningLogger
    {
        private static readonly ILog log = LogManager.GetLogger("Core");

        public void Log(Guid dcId, IOrganization organization)
        {
            if (organization == null)
            {
                log.Info($"Не смогли привязать документооборот '{dcId}'");
                return;
            }
            var ownerAccount = organization.Account;
            // An organization without an account logs an empty user@abonent field instead of
            // failing.
            string ownerUserAbonent = ownerAccount != null ? $"{ownerAccount.UserId}@{ownerAccount.AbonentId}" : string.Empty;
            log.Info($"Привязали документооборот с id='{dcId}' к организации '{organization.GetInnKpp()}' с id='{organization.OrganizationId}' и пользователю с u@a='{ownerUserAbonent}'");
        }
    }
}
