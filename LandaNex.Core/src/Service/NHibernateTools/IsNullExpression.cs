/*
 * Produces "alias.field is null" for one field and needs no parameters. Equality depends only on
 * the field, both through IEquatable and the object override.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    internal class IsNullExpression : IExpressionWithField, IEquatable<IsNullExpression>
    {
        public IsNullExpression(Field field)
        {
            this.field = field;
        }

        #region IExpression Members

        public string ToSqlString(ParametersCollection parametersCollection, TypesCollection typesCollection)
        {
            return typesCollection.GetTypeAlias(field.TableType) + "." + field.Name + " is null";
        }

        public bool ContainsField(Field field)
        {
            return this.field.Equals(field);
        }

        public bool Equals(IsNullExpression other)
        {
            return other != null && field.Equals(other.field);
        }

        public override bool Equals(object obj)
        {
            // A non-IsNullExpression argument becomes null here, and the typed Equals returns
            // false for null.
            var other = obj as IsNullExpression;
            return Equals(other);
        }

        public override int GetHashCode()
        {
            return field.GetHashCode();
        }

        #endregion

        private readonly Field field;
    }
}
