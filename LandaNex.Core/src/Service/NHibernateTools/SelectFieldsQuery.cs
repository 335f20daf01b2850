/*
 * Builds NHibernate query text from a FROM clause, a list of selected entities or fields, and
 * optional where, group by, having and order by parts, then creates the IQuery through the
 * session. All parts render against the shared TypesCollection and ParametersCollection, so type
 * aliases stay consistent across clauses and the values used in where and having are registered
 * before SetParameters binds them. Each setter replaces the earlier setting instead of adding to
 * it.
 */
using System;
using System.Linq;

using NHibernate;

using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    public class SelectFieldsQuery : SelectQueryBase
    {
        public SelectFieldsQuery(FromClause from, Type selectTable)
            : base(from)
        {
            // The whole entity is selected through its type alias, which TableAlias resolves only
            // when the query is rendered.
            selectEntities = new IAlias[] {new TableAlias(selectTable)};
        }

        public SelectFieldsQuery(FromClause from, params Field[] selectEntities)
            : base(from)
        {
            // The caller's array is kept by reference, not copied.
            this.selectEntities = selectEntities;
        }

        public void SetOrderByFields(params Field[] orderByFields)
        {
            // Every field gets descending order here; ascending order needs the tuple overload.
            SetOrderByFields(orderByFields.Select(field => new LandaNexTuple<Field, OrderByCourse>(field, OrderByCourse.Desc)).ToArray());
        }

        public void SetOrderByFields(params LandaNexTuple<Field, OrderByCourse>[] orderByData)
        {
            orderByFieldData = orderByData;
        }

        public void SetGroupByFields(params Field[] groupByFieldsNew)
        {
            groupByFields = groupByFieldsNew;
        }

        /// <summary>
        /// Set-only; the value is rendered as it is by GetHaving, and a null value removes the
        /// clause.
        /// </summary>
        [CanBeNull]
        public DbExpression HavingExpression
        {
            set { havingExpression = value; }
        }

        internal override IQuery GetQuery(ISession session)
        {
            var select = GetSelect();
            var from = From.GetText(TypesCollection);
            var where = ((IExpression)WhereExpression).ToSqlString(ParametersCollection, TypesCollection);
            var orderBy = GetOrderBy();
            var groupBy = GetGroupBy();
            var having = GetHaving();
            // The clause order is fixed in the order select, from, where, group by, having, order
            // by.
            var query = TextHelper.Join(" ", select, from, where, groupBy, having, orderBy);

            var iquery = session.CreateQuery(query);
            // This must run after all the clauses have been rendered, because rendering is what
            // registers the parameter aliases in ParametersCollection.
            SetParameters(iquery);
            // int.MaxValue is the "no limit" default, so the limit is set only when MaxResults was
            // lowered.
            if(MaxResults < int.MaxValue)
            {
                iquery.SetMaxResults(MaxResults);
            }
            return iquery;
        }

        private string GetHaving()
        {
            if(havingExpression == null)
            {
                return string.Empty;
            }
            return ((IExpression)havingExpression).ToSqlString(ParametersCollection, TypesCollection);
        }

        private string GetSelect()
        {
            var selectEntitiesCount = selectEntities.Length;
            // With no selected entities there is no select clause, and the text starts at the FROM
            // part.
            if(selectEntitiesCount == 0)
            {
                return "";
            }
            var select = "select";
            if(Distinct)
            {
                select += " distinct";
            }
            // Count-only counts just the first entity and ignores the rest; combined with Distinct
            // this gives "select count(distinct x)".
            if(SelectOnlyCount)
            {
                select = "select count(" + (Distinct ? "distinct " : "") + selectEntities[0].GetAlias(TypesCollection) + ")";
                return select;
            }
            var outputFields = new string[selectEntitiesCount];
            for(int i = 0; i < selectEntitiesCount; i++)
            {
                outputFields[i] = selectEntities[i].GetAlias(TypesCollection);
            }
            // For example, with Distinct set and two fields x and y the result is "select distinct
            // x, y".
            return select + " " + string.Join(", ", outputFields);
        }

        private string GetGroupBy()
        {
            // An empty array, the default, gives no group by clause.
            if(groupByFields.Length < 1)
            {
                return string.Empty;
            }
            var groupByTexts = new string[groupByFields.Length];
            for (int index = 0; index < groupByFields.Length; index++)
            {
                var field = groupByFields[index];
                groupByTexts[index] = ((IAlias)field).GetAlias(TypesCollection);
            }
            return "group by " + string.Join(", ", groupByTexts);
        }

        [NotNull]
        private string GetOrderBy()
        {
            if(orderByFieldData.Length < 1)
            {
                return string.Empty;
            }
            var orderByTexts = new string[orderByFieldData.Length];
            for(int index = 0; index < orderByFieldData.Length; index++)
            {
                var field = orderByFieldData[index].Item1;
                // Any direction other than Asc renders as "desc", so fields x (Asc) and y (Desc)
                // give "order by x asc, y desc".
                orderByTexts[index] = ((IAlias)field).GetAlias(TypesCollection) + " " + (orderByFieldData[index].Item2 == OrderByCourse.Asc ? "asc" : "desc");
            }
            return "order by " + string.Join(", ", orderByTexts);
        }

        private readonly IAlias[] selectEntities;
        /// <summary>
        /// Both arrays start empty instead of null, so the Length checks in GetOrderBy and
        /// GetGroupBy are safe before any setter is called.
        /// </summary>
        private LandaNexTuple<Field, OrderByCourse>[] orderByFieldData = new LandaNexTuple<Field, OrderByCourse>[0];
        private Field[] groupByFields = new Field[0];
        [CanBeNull]
        private DbExpression havingExpression;

        /// <summary>
        /// Defers the alias lookup until rendering, so the selected type gets the same alias that
        /// TypesCollection holds for it in the other clauses.
        /// </summary>
        private class TableAlias : IAlias
        {
            public TableAlias(Type type)
            {
                this.type = type;
            }

            public string GetAlias(TypesCollection typesCollection)
            {
                return typesCollection.GetTypeAlias(type);
            }

            private readonly Type type;
        }
    }
}
