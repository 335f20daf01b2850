/*
 * Base for string-valued enumeration classes: derived types create their instances through
 * CreateType, which records them in a list per TType, and Parse and TryParse search that list by
 * value. The static constructor runs the class constructors of all types in TType's assembly that
 * derive from TypeEnum<TType>, so instances held in their static fields are registered before the
 * first lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Enumerations
{
    public abstract class TypeEnum<TType> where TType : TypeEnum<TType>, new()
    {
        static TypeEnum()
        {
            typeof(TType).Assembly.GetTypes()
                         .Where(type => typeof(TypeEnum<TType>).IsAssignableFrom(type))
                         .ToList()
                         .ForEach(type => RuntimeHelpers.RunClassConstructor(type.TypeHandle));
        }

        public static bool TryParse([CanBeNull] string name, [CanBeNull] out TType result)
        {
            result = null;
            if (name == null)
                return false;
            // string.Equals is ordinal and case-sensitive; if a value was registered twice, the
            // earlier instance is returned.
            var found = TypesList.FirstOrDefault(x => string.Equals(x.Value, name));
            if (found == null)
                return false;
            result = found;
            return true;
        }

        [NotNull]
        public static TType Parse([NotNull] string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            var found = TypesList.FirstOrDefault(x => string.Equals(x.Value, name));
            if (found == null)
                throw new ArgumentException("Неизвестное значение '" + typeof(TType).FullName + "': '" + name + "'");
            return found;
        }

        public override string ToString()
        {
            return Value;
        }

        public string Value { get; private set; }

        [NotNull]
        protected static TType CreateType([NotNull] string fromString)
        {
            if (fromString == null)
                throw new ArgumentNullException("fromString");
            // Value is set only here, through its private setter; new TType() relies on the public
            // parameterless constructor that the constraint requires.
            TType newValue = new TType {Value = fromString};
            TypesList.Add(newValue);
            return newValue;
        }

        private static IList<TType> TypesList
        {
            // Created on first use; entries are never removed.
            get { return typesList ?? (typesList = new List<TType>()); }
        }

        private static IList<TType> typesList;
    }
}
