/*
 * Wraps INHibernateService with query helpers for counts, field selects, plain execution and
 * single or first-row lookups. Every method hands a DatabaseQuery to the service's ExecuteQuery
 * and post-processes the list it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class QueryManager : IQueryManager
    {
        private readonly INHibernateService nhibernateService;

        public QueryManager(INHibernateService nhibernateService)
        {
            this.nhibernateService = nhibernateService;
        }

        public long SelectCount(SelectQueryBase query, DbExpression whereExpression, bool distinct)
        {
            if (query == null)
            {
                throw new ArgumentNullException(nameof(query));
            }
            if (whereExpression == null)
            {
                throw new ArgumentNullException(nameof(whereExpression));
            }
            // The query passed in is changed in place, so its filter, distinct flag and count-only
            // mode stay set after the call.
            query.WhereExpression = whereExpression;
            query.Distinct = distinct;
            query.SelectOnlyCount = true;
            var list = nhibernateService.ExecuteQuery<long>(query);
            // The count comes back as a one-row list, and an empty result counts as zero.
            return list.Count > 0 ? list[0] : 0;
        }

        public long SelectCount(Field[] selectFields, Type persistentObjectType, DbExpression whereExpression, bool distinct)
        {
            if (selectFields == null)
            {
                throw new ArgumentNullException(nameof(selectFields));
            }
            if (persistentObjectType == null)
            {
                throw new ArgumentNullException(nameof(persistentObjectType));
            }
            if (whereExpression == null)
            {
                throw new ArgumentNullException(nameof(whereExpression));
            }
            // Builds a field select over the given type and reuses the first overload, which adds
            // the filter and the count-only mode.
            return SelectCount(new SelectFieldsQuery(new FromClause(persistentObjectType), selectFields), whereExpression, distinct);
        }

        public List<T> Select<T>(Field[] selectFields, Type persistentObjectType, DbExpression whereExpression, bool distinct)
        {
            // Unlike the count overloads, this method null-checks no argument.
            var query = new SelectFieldsQuery(new FromClause(persistentObjectType), selectFields);
            query.WhereExpression = whereExpression;
            query.Distinct = distinct;
            return nhibernateService.ExecuteQuery<T>(query);
        }

        public IList<T> ExecuteQuery<T>(DatabaseQuery query)
        {
            return nhibernateService.ExecuteQuery<T>(query);
        }

        public T SingleOrDefault<T>(DatabaseQuery query, string duplicateMessage)
        {
            var list = nhibernateService.ExecuteQuery<T>(query);
            // Two or more rows throw with the caller's message; exactly one row is returned as is,
            // and no rows return default(T), which is null for reference types.
            if (list.Count > 1)
            {
                throw new ApplicationException(duplicateMessage);
            }
            return list.FirstOrDefault();
        }

        public T FirstOrDefault<T>(DatabaseQuery query)
        {
            // Extra rows are ignored here, unlike in SingleOrDefault.
            return nhibernateService.ExecuteQuery<T>(query).FirstOrDefault();
        }
    }
}
