/*
 * Selects whole entities of a single type from a FROM clause on that type.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    public class SelectObjectListQuery : SelectFieldsQuery
    {
        public SelectObjectListQuery(Type selectable)
            : base(new FromClause(selectable), selectable)
        {
        }
    }
}
