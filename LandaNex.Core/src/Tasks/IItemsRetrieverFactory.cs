/*
 * Builds an ItemsRetriever from the same inputs the descriptor query executor takes: service, SQL
 * text and package groups. Here the scalar returns come as an enumerable rather than a params
 * array.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using NHibernate.Loader.Custom;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface IItemsRetrieverFactory
    {
        [NotNull]
        ItemsRetriever Create(
            [NotNull] INHibernateService hibernateService,
            [NotNull] string sqlRequest,
            [NotNull] IList<PackageInfoDCGroup> packageInfoDcGroups,
            [NotNull] IEnumerable<ScalarReturn> scalarReturns);
    }
}
