/*
 * Maps each concrete IDC class in this assembly to its DCType, read once from DCTypeAttribute in
 * the static constructor, and maps a DCType back to every class that carries it. FindDCType
 * returns null for an unmapped type, while GetDCType and GetPersistedDCTypes throw
 * ArgumentException instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public static class DCTypeConverter
    {
        [CanBeNull]
        public static DCType? FindDCType([NotNull] Type dcType)
        {
            DCType value;
            if(!typeToDCType.TryGetValue(dcType, out value))
                return null;
            return value;
        }

        [NotNull]
        public static Type[] GetPersistedDCTypes(DCType dcType)
        {
            Type[] value;
            if(!dcTypeToType.TryGetValue(dcType, out value))
                throw new ArgumentException($"Передан неизвестный тип документооборота {dcType}.", nameof(dcType));
            return value;
        }

        public static DCType GetDCType([NotNull] Type dcType)
        {
            var result = FindDCType(dcType);
            if(result == null)
                throw new ArgumentException($"Передан неизвестный тип документооборота {dcType}.", nameof(dcType));
            return result.Value;
        }

        /// <summary>
        /// Field initializers run before this body, so dcTypeToType already exists when the
        /// grouping loop adds to it. The reverse map is built only after the forward map is
        /// complete.
        /// </summary>
        static DCTypeConverter()
        {
            typeToDCType = new Dictionary<Type, DCType>();
            foreach(var type in typeof(DCTypeConverter).Assembly.GetTypes())
            {
                if(type.IsClass && !type.IsAbstract && typeof(IDC).IsAssignableFrom(type))
                {
                    var attribute = type.FindSingleAttribute<DCTypeAttribute>(true);
                    if(attribute != null)
                        typeToDCType[type] = attribute.DCType;
                }
            }

            // Two classes tagged with the same DCType fall into one group, so that key maps to an
            // array holding both classes.
            foreach(var grouping in typeToDCType.GroupBy(pair => pair.Value))
                dcTypeToType.Add(grouping.Key, grouping.Select(pair => pair.Key).ToArray());
        }

        private static readonly Dictionary<Type, DCType> typeToDCType;
        private static readonly Dictionary<DCType, Type[]> dcTypeToType = new Dictionary<DCType, Type[]>();
    }
}
