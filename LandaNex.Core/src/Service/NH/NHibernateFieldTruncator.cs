/*
 * Cuts strings down to the column length that the NHibernate mapping declares for a property of a
 * given mapped type. A single Configuration, built once in the static constructor against the SQL
 * database service, is shared by all instances, and each instance holds only its mapped type.
 * GetString asks GetPropertyLengthConstraint for the limit. That method finds the property by
 * case-insensitive name and requires it to map to exactly one String column.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Mapping;
using TelnoVik.GARLENOR.LandaNex.Core.Service.DatabaseService;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH
{
    public class NHibernateFieldTruncator
    {
        static NHibernateFieldTruncator()
        {
            // Runs once before the type is first used; if building the configuration throws, every
            // later use of the type raises TypeInitializationException.
            configuration = NHibernateConfigurationFactory.Create(new DbServiceFactory().CreateSqlService());
        }

        public NHibernateFieldTruncator(Type mappingType)
        {
            this.mappingType = mappingType;
        }

        public string GetString(string propertyName, string inputString)
        {
            // Null and empty inputs return before the mapping is consulted, so they never throw,
            // even for an unknown property name.
            if(string.IsNullOrEmpty(inputString))
                return inputString;
            var maxLength = GetPropertyLengthConstraint(propertyName);
            if(inputString.Length <= maxLength)
                return inputString;
            // Example: with maxLength 5, "abcdefg" becomes "abcde".
            return inputString.Substring(0, maxLength);
        }

        public int GetPropertyLengthConstraint(string propertyName)
        {
            var classMapping = configuration.GetClassMapping(mappingType);
            var columns = GetProperty(propertyName, classMapping).ColumnIterator.Cast<Column>().ToArray();
            if(columns.Length != 1)
                throw new ApplicationException("Неверное количество колонок для свойства \"" + propertyName + "\".");
            var column = columns[0];
            if(column.Value.Type.Name != "String")
                throw new Exception("Неверный тип колонки для свойства " + propertyName);
            return column.Length;
        }

        private Property GetProperty(string name, PersistentClass classMapping)
        {
            foreach(Property property in classMapping.PropertyIterator)
            {
                // Both sides are lowercased with the current culture, and the first property that
                // matches wins.
                if(property.Name.ToLower() == name.ToLower())
                    return property;
            }
            throw new PropertyNotFoundException(mappingType, name);
        }

        private static readonly Configuration configuration;
        private readonly Type mappingType;
    }
}
