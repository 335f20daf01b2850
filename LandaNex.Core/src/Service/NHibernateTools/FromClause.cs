/*
 * Builds the from part of a query for one root entity type, plus joined tables added in order.
 * Joins of the JoinedTable kind list another entity and add an equality condition to the where
 * text. Joins of the JoinedTableByField kind add an HQL join along an association path and
 * contribute no condition. All aliases come from the TypesCollection passed to GetText.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    public class FromClause
    {
        public FromClause(Type type)
        {
            this.type = type;
        }

        /// <summary>
        /// Makes a comma join: the table owning field is listed in from, and mainTableField = field
        /// is added to where.
        /// </summary>
        public void AddJoinedTable(Field field,
                                   Field mainTableField)
        {
            Add(new JoinedTable(field, mainTableField));
        }

        public void AddJoinedTableByField(Field linkedField, TableJoinMethod joinMethod)
        {
            Add(new JoinedTableByField(linkedField, joinMethod));
        }

        /// <summary>
        /// The result always ends with "where", or with "and" when a comma join was added, so the
        /// caller must append a predicate. With a root type X aliased a and no joins, the result is
        /// "from X a where".
        /// </summary>
        internal string GetText(TypesCollection typesCollection)
        {
            string text = type.FullName + " " + typesCollection.GetTypeAlias(type);
            string where = string.Empty;
            foreach(IJoinedTable tableRelation in joinedTables)
            {
                // Each join extends the from text and the where text in the order it was added, so
                // left-to-right order matches the order of the Add calls.
                text = tableRelation.AppendFrom(text, typesCollection);
                where = tableRelation.AppendWhere(where, typesCollection);
            }
            return ("from " + text + " where " + where).Trim(' ');
        }

        private void Add(IJoinedTable joinedTable)
        {
            joinedTables.Add(joinedTable);
        }

        private readonly Type type;

        private readonly System.Collections.Generic.List<IJoinedTable> joinedTables =
            new System.Collections.Generic.List<IJoinedTable>();
    }
}
