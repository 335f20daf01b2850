/*
 * Filters PackageInfoDCGroup items for an account with the help of an INHibernateService and
 * returns the result as a List.
 */
using System.Collections.Generic;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog
{
    public interface ILogPackagesFiltrator
    {
        List<PackageInfoDCGroup> Filter(INHibernateService hibernateService, IAccount account, IList<PackageInfoDCGroup> packageInfoDCGroups);
    }
}
