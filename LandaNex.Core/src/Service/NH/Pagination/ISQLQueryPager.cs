/*
 * Declares a per-dialect pager that rewrites SQL text to return a window of rows from a start row
 * number.
 */
using NHibernate.Dialect;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Pagination
{
    public interface ISQLQueryPagerFactory
    {
        [NotNull]
        ISQLQueryPager CreateFor([NotNull] Dialect dialect);
    }

    public interface ISQLQueryPager
    {
        [NotNull]
        string GetSQL([NotNull] string mainSQL, long rowNumberFrom, long maxRowsCount);
    }
}
