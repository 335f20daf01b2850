/*
 * Runs raw SQL through an NHibernate service for the given package groups and returns the rows as
 * a non-generic sequence. The scalar returns, passed as a params array, declare the scalar columns
 * of the result.
 */
using System.Collections;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

using NHibernate.Loader.Custom;

using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface IDCDescriptorQueryExecutor
    {
        [NotNull]
        IEnumerable ExecuteSqlQuery(
            [NotNull] INHibernateService hibernateService,
            [NotNull] string sqlRequest,
            [NotNull] IList<PackageInfoDCGroup> packageInfoDcGroups,
            [NotNull] params ScalarReturn[] scalarReturns);
    }
}
