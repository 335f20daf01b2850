/*
 * Adds a comma-style join: the table owning field is appended to the from list, and an equality
 * between that field and a field of the main table goes into the where text.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    internal class JoinedTable : IJoinedTable
    {
        public JoinedTable(Field field,
                           Field mainTableField)
        {
            this.field = field;
            this.mainTableField = mainTableField;
        }

        /// <summary>
        /// With "X a" and a table Y aliased b, the result is "X a, Y b".
        /// </summary>
        public string AppendFrom(string mainFrom, TypesCollection typesCollection)
        {
            Type tableType = field.TableType;
            var tableName = tableType.FullName + " " + typesCollection.GetTypeAlias(tableType);
            return mainFrom + ", " + tableName;
        }

        /// <summary>
        /// Always adds a trailing " and " so that further joins, and later the main predicate, can
        /// be appended.
        /// </summary>
        public string AppendWhere(string mainWhere, TypesCollection typesCollection)
        {
            string mainAlias = typesCollection.GetTypeAlias(mainTableField.TableType);
            string linkedAlias = typesCollection.GetTypeAlias(field.TableType);
            var localWhere = mainAlias + "." + mainTableField.Name + " = " + linkedAlias + "." + field.Name + " and ";
            return mainWhere + localWhere;
        }

        private readonly Field field;
        private readonly Field mainTableField;
    }
}
