/*
 * Converts between the compiler's three type descriptions: CLR types, ValueType values and
 * OperationResult descriptors. ToOperationResult and ToOperationResultType produce descriptors,
 * and the two ToType overloads give back the CLR type that emitted locals and conversions need.
 * The mappings are not exact inverses, so a round trip can change or lose a type.
 */
using System;
using System.Collections.Generic;
using Kontur.Forms.PropertiesCollector.Common.Interoperability;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary
{
    internal static class TypeExtensions
    {
        /// <summary>
        /// Matching is by exact type: plain decimal, DateTime and any unlisted type fall through to
        /// a Custom result that keeps the original type, so they are not rejected here.
        /// </summary>
        public static OperationResult ToOperationResult(this Type type)
        {
            if (type == typeof(bool) || type == typeof(bool))
                return OperationResult.Bool;

            if (type == typeof(string))
                return OperationResult.String;

            if (type == typeof(decimal?))
                return OperationResult.NullableDecimal;

            if (type == typeof(int?))
                return OperationResult.NullableInt;

            if (type == typeof(int))
                return OperationResult.Int;

            if (type == typeof(DateTime?))
                return OperationResult.NullableDate;

            // Mirrors ToType, where ValueType.PrivateSet maps to List<string>.
            if (type == typeof(List<string>))
                return OperationResult.PrivateSet;

            if (type == typeof(JsonHashSet))
                return OperationResult.JsonHashSet;

            if (type == typeof(JsonList))
                return OperationResult.JsonList;

            if (type == typeof(JsonObject))
                return OperationResult.JsonObject;

            return new OperationResult(OperationResultType.Custom, type);
        }

        /// <summary>
        /// Decimal and Fraction both map to nullable decimal. PrivateSet and Variable are not
        /// matched here and yield Unknown, although ToType(ValueType) does map them.
        /// </summary>
        public static OperationResult ToOperationResultType(this ValueType type)
        {
            if (type == ValueType.String)
                return OperationResult.String;

            if (type == ValueType.Decimal || type == ValueType.Fraction)
                return OperationResult.NullableDecimal;

            if (type == ValueType.Date)
                return OperationResult.NullableDate;

            if (type == ValueType.Bool)
                return OperationResult.Bool;

            if (type == ValueType.JsonObject)
                return OperationResult.JsonObject;

            if (type == ValueType.JsonList)
                return OperationResult.JsonList;

            if (type == ValueType.JsonHashSet)
                return OperationResult.JsonHashSet;

            return OperationResult.Unknown;
        }

        /// <summary>
        /// Variable maps to string, like String. Any value not listed throws NotSupportedException
        /// instead of returning a default type.
        /// </summary>
        public static Type ToType(this ValueType type)
        {
            if (type == ValueType.String)
                return typeof(string);

            if (type == ValueType.Decimal || type == ValueType.Fraction)
                return typeof(decimal?);

            if (type == ValueType.Date)
                return typeof(DateTime?);

            if (type == ValueType.Bool)
                return typeof(bool);

            if (type == ValueType.PrivateSet)
                return typeof(List<string>);

            if (type == ValueType.Variable)
                return typeof(string);
            
            if (type == ValueType.JsonList)
                return typeof(JsonList);

            if (type == ValueType.JsonHashSet)
                return typeof(JsonHashSet);

            if (type == ValueType.JsonObject)
                return typeof(JsonObject);
            
            throw new NotSupportedException($"Not exists convertation from source type = {type} to System.Type");
        }

        /// <summary>
        /// Unknown is rejected, so callers never use the RealType of an unresolved result; for
        /// example, ValueType.PrivateSet passed through ToOperationResultType gives Unknown and
        /// would throw here.
        /// </summary>
        public static Type ToType(this OperationResult type)
        {
            if (type.OperationResultType == OperationResultType.Unknown)
                throw new InvalidOperationException($"Operation result type '{type}' is not supported");
            return type.RealType;
        }
    }
}
