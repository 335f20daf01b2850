/*
 * Produces a where-clause fragment that compares the class discriminator of a table's alias with
 * the full name of a given type. It gets the alias from the shared TypesCollection.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    internal class ClassRestrictionExpression : IExpression
    {
        public ClassRestrictionExpression(Type tableType, Type classType)
        {
            this.tableType = tableType;
            this.classType = classType;
        }

        #region IExpression Members

        public string ToSqlString(ParametersCollection parametersCollection, TypesCollection typesCollection)
        {
            // If the alias of tableType were a, the result would read "a.class = " followed by
            // classType.FullName, written unquoted and with no parameter.
            return typesCollection.GetTypeAlias(tableType) + ".class = " + classType.FullName;
        }

        #endregion

        private readonly Type tableType;
        private readonly Type classType;
    }
}
