/*
 * Adds an HQL association join: the linked field, written as a property path on its owner's alias,
 * is joined under the alias of the field's value type. The join kind can be inner or left, with or
 * without fetch. No condition is added to the where text.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    internal class JoinedTableByField : IJoinedTable
    {
        public JoinedTableByField(Field linkedField, TableJoinMethod joinMethod)
        {
            this.linkedField = linkedField;
            this.joinMethod = joinMethod;
        }

        /// <summary>
        /// If the owner alias is a, the Items field's type alias is b and the method is LeftJoin, "
        /// left join a.Items b" is appended. The value type needs its own alias in TypesCollection.
        /// </summary>
        public string AppendFrom(string mainFrom, TypesCollection typesCollection)
        {
            var tableAlias = typesCollection.GetTypeAlias(linkedField.TableType);
            var fieldAlias = typesCollection.GetTypeAlias(linkedField.FieldType);
            var localFrom = tableAlias + "." + linkedField.Name + " " + fieldAlias;
            var joinString = " " + GetJoinMethodString(joinMethod) + " ";
            return mainFrom + joinString + localFrom;
        }

        /// <summary>
        /// The association path supplies the join condition, so the where text passes through
        /// unchanged.
        /// </summary>
        public virtual string AppendWhere(string mainWhere, TypesCollection typesCollection)
        {
            return mainWhere;
        }

        private static string GetJoinMethodString(TableJoinMethod joinMethod)
        {
            switch(joinMethod)
            {
            case TableJoinMethod.InnerJoin:
                return "join";
            case TableJoinMethod.InnerJoinFetch:
                return "join fetch";
            case TableJoinMethod.LeftJoin:
                return "left join";
            case TableJoinMethod.LeftJoinFetch:
                return "left join fetch";
            // Any enum value outside the four known kinds throws instead of producing unreadable
            // join text.
            default:
                throw new ArgumentOutOfRangeException("joinMethod");
            }
        }

        private readonly Field linkedField;
        private readonly TableJoinMethod joinMethod;
    }
}
