/*
 * Builds an NHibernate native SQL update for one entity type from a list of field assignments and
 * the inherited where expression. Fields are set first. GetQuery then renders the set clause and
 * the where clause through the shared parameter and type collections, creates the SQL query and
 * binds the gathered parameters.
 */
using System;
using System.Collections.Generic;

using NHibernate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    internal class UpdateQuery : DatabaseQuery
    {
        private readonly Type updatableType;
        private List<UpdateFieldValueData> updatableFields;

        public UpdateQuery(Type updatableType)
            : base()
        {
            this.updatableType = updatableType;
        }

        public void SetFields(IEnumerable<UpdateFieldValueData> fieldsData)
        {
            // Replaces any earlier field list rather than adding to it.
            updatableFields = new List<UpdateFieldValueData>();
            updatableFields.AddRange(fieldsData);
        }

        public void SetField(UpdateFieldValueData updateFieldValueData)
        {
            // Also replaces the list, leaving exactly this one field.
            updatableFields = new List<UpdateFieldValueData>();
            updatableFields.Add(updateFieldValueData);
        }

        internal override IQuery GetQuery(ISession session)
        {
            // The table name is the type name plus s, so Invoice becomes Invoices, and that name
            // is also registered as the type's alias.
            var className = updatableType.Name + @"s";
            TypesCollection.SetAlias(updatableType, className);
            var setExpressionString = GetSetExpressionString();
            // With fields set, this gives update Invoices set followed by the assignments. Trim
            // only removes spaces at the ends.
            string updatePart = ("update " + className + " set " + setExpressionString).Trim(' ');
            string wherePart = ((IExpression)WhereExpression).ToSqlString(ParametersCollection, TypesCollection);
            var queryString = (updatePart + " where " + wherePart).Trim(' ');
            var sqlQuery = session.CreateSQLQuery(queryString).AddEntity(
                TypesCollection.GetTypeAlias(updatableType), updatableType);
            SetParameters(sqlQuery);

            return sqlQuery;
        }

        private string GetSetExpressionString()
        {
            // Calling GetQuery before SetFields or SetField, or after SetFields with an empty
            // sequence, fails here.
            if(updatableFields == null || updatableFields.Count == 0)
                throw new ApplicationException("Не заданы значения полей для обновления записей в таблице.");
            var expressions = new string[updatableFields.Count];
            for(int i = 0; i < updatableFields.Count; i++)
            {
                var expression =
                    new FieldExpression(updatableFields[i].Field,
                        SqlOperator.Equal, updatableFields[i].FieldValue);
                expressions[i] = expression.ToSqlString(ParametersCollection, TypesCollection);
            }
            return string.Join(", ", expressions);
        }

        public class UpdateFieldValueData
        {
            public readonly Field Field;
            public readonly object FieldValue;

            public UpdateFieldValueData(Field field, object fieldValue)
            {
                Field = field;
                FieldValue = fieldValue;
            }
        }
    }
}
