/*
 * Describes one mapped property: the entity type that owns it, the property name and the expected
 * value type. Expressions and joins use it to print "alias.name" through the shared
 * TypesCollection. It also acts as a value key, because equality and hashing cover all three
 * parts.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    public class Field : IAlias
    {
        /// <summary>
        /// When no type is given, the field is assumed to hold strings. FieldExpression and the
        /// in-list checks will then only accept string values for it.
        /// </summary>
        public Field(Type tableType, string name)
            : this(tableType, name, typeof(string))
        {
        }

        public Field(Type tableType, string name, Type fieldType)
        {
            this.tableType = tableType;
            this.name = name;
            this.fieldType = fieldType;
        }

        #region IAlias Members

        string IAlias.GetAlias(TypesCollection typesCollection)
        {
            return typesCollection.GetTypeAlias(tableType) + "." + name;
        }

        #endregion

        /// <summary>
        /// Two fields are equal only when the table type, the name and the value type all match.
        /// The same name declared with another value type is a different field.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Field;
            return other != null &&
                   other.tableType.Equals(tableType) &&
                   other.name == name &&
                   other.fieldType == fieldType;
        }

        /// <summary>
        /// Combines the hashes of the same three parts that Equals compares, so equal fields always
        /// hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return tableType.GetHashCode() ^ name.GetHashCode() ^ fieldType.GetHashCode();
        }

        public string Name { get { return name; } }
        public Type FieldType { get { return fieldType; } }
        public Type TableType { get { return tableType; } }

        private readonly Type tableType;
        private readonly string name;
        private readonly Type fieldType;
    }
}
