/*
 * Emits IL that converts the value on top of the evaluation stack from one type to another and
 * leaves the converted value in its place. ConvertType is the entry point. It sorts the pair by
 * nullability, unwraps or wraps Nullable<T> around an inner conversion, and passes the
 * non-nullable core to ConvertNotNullableType. That method sends conversions to string to
 * StringifyCompilerHelper and every other pair to a fixed table of emitters keyed by (input,
 * output). Strings are parsed with external decimal and date parsers. The public ConvertTo*
 * helpers also return the type now on the stack, so callers can keep track of it.
 */
using System;
using System.Collections.Generic;
using GrEmit;
using GrEmit.Utils;

namespace Kontur.Forms.Flash.Utils.Emit
{
    public static class ConvertCompilerHelper
    {
        /// <summary>
        /// Apart from identical types and conversions to string, only these pairs can be converted.
        /// Any other pair makes the lookup in ConvertNotNullableType throw KeyNotFoundException
        /// while the IL is being emitted. Each emitter receives the pair it was chosen by, so one
        /// method can serve both int and long.
        /// </summary>
        private static readonly Dictionary<Tuple<Type, Type>, Action<GroboIL, Type, Type>> convertersDictionary =
            new Dictionary<Tuple<Type, Type>, Action<GroboIL, Type, Type>>
            {
                {new Tuple<Type, Type>(typeof (decimal), typeof (int)), ConvertDecimalToInt},
                {new Tuple<Type, Type>(typeof (int), typeof (decimal)), ConvertIntOrLongToDecimal},
                {new Tuple<Type, Type>(typeof (long), typeof (decimal)), ConvertIntOrLongToDecimal},
                {new Tuple<Type, Type>(typeof (string), typeof (decimal)), ConvertStringToSmth},
                {new Tuple<Type, Type>(typeof (string), typeof (decimal?)), ConvertStringToNullableSmth},
                {new Tuple<Type, Type>(typeof (string), typeof (DateTime)), ConvertStringToSmth},
                {new Tuple<Type, Type>(typeof (string), typeof (DateTime?)), ConvertStringToNullableSmth},
            };

        public static void ConvertType(this GroboIL il, Type inputType, Type outputType)
        {
            if (inputType == outputType)
            {
                return;
            }
            // When both sides are nullable, for example int? to decimal?, the inner value is
            // converted and rewrapped, and a null input stays null.
            if (Nullable.GetUnderlyingType(inputType) != null && Nullable.GetUnderlyingType(outputType) != null)
            {
                ConvertNullableType(il, inputType, outputType);
                return;
            }
            if (Nullable.GetUnderlyingType(inputType) != null)
            {
                ConvertNullableToNotNullableType(il, inputType, outputType);
                return;
            }
            // String is left out here so that string to decimal? or DateTime? reaches the table
            // entry that turns a failed parse into null. Otherwise it would be parsed into the
            // plain type and then wrapped.
            if (Nullable.GetUnderlyingType(outputType) != null && inputType != typeof(string))
            {
                ConvertNotNullableToNullableType(il, inputType, outputType);
                return;
            }
            ConvertNotNullableType(il, inputType, outputType);
        }

        private static void ConvertNotNullableType(GroboIL il, Type inputType, Type outputType)
        {
            if (inputType == outputType)
            {
                return;
            }
            if (outputType == typeof (string))
            {
                StringifyCompilerHelper.ConvertToStringFormat(il, inputType);
                return;
            }
            // An enum value on the stack is its integer, so it is converted through the
            // decimal(int) constructor entry.
            if (inputType.IsEnum && outputType == typeof (decimal))
            {
                inputType = typeof (int);
            }
            // An unlisted pair throws KeyNotFoundException here at emit time, not when the
            // generated code runs.
            convertersDictionary[new Tuple<Type, Type>(inputType, outputType)](il, inputType, outputType);
        }

        private static void ConvertNullableType(GroboIL il, Type inputType, Type outputType)
        {
            // The value is stored in a local because the Value getter is an instance call on a
            // struct and needs the struct's address.
            GroboIL.Local defaultOrNotNull = il.DeclareLocal(inputType);
            il.Stloc(defaultOrNotNull);

            CompilerHelper.EmitIfThenElse(
                il,
                () => CompilerHelper.IsNotNull(il, inputType, defaultOrNotNull),
                () =>
                {
                    il.Ldloca(defaultOrNotNull);
                    il.Call(inputType.GetProperty("Value").GetGetMethod());
                    ConvertNotNullableType(il, Nullable.GetUnderlyingType(inputType), Nullable.GetUnderlyingType(outputType));
                    il.Newobj(outputType.GetConstructor(new[] { Nullable.GetUnderlyingType(outputType) }));
                },
                () =>
                {
                    // Initobj on a fresh local produces a Nullable with no value, and that is
                    // pushed as the null result.
                    var defaultNullable = il.DeclareLocal(outputType);
                    il.Ldloca(defaultNullable);
                    il.Initobj(outputType);
                    il.Ldloc(defaultNullable);
                });
        }

        private static void ConvertNullableToNotNullableType(GroboIL il, Type inputType, Type outputType)
        {
            GroboIL.Local defaultOrNotNull = il.DeclareLocal(inputType);
            il.Stloc(defaultOrNotNull);
            
            CompilerHelper.EmitIfThenElse(
                il,
                () => CompilerHelper.IsNotNull(il, inputType, defaultOrNotNull),
                () =>
                {
                    il.Ldloca(defaultOrNotNull);
                    il.Call(inputType.GetProperty("Value").GetGetMethod());
                    ConvertNotNullableType(il, Nullable.GetUnderlyingType(inputType), outputType);
                },
                () =>
                {
                    // A null input gives the default of a value-type output (0 for int), or null
                    // for a reference output such as string.
                    if (outputType.IsValueType)
                    {
                        var defaultInstance = il.DeclareLocal(outputType);
                        il.Ldloca(defaultInstance);
                        il.Initobj(outputType);
                        il.Ldloc(defaultInstance);
                    }
                    else
                    {
                        il.Ldnull();
                    }
                });
        }

        private static void ConvertNotNullableToNullableType(GroboIL il, Type inputType, Type outputType)
        {
            // For example, int to decimal? first runs the decimal(int) constructor, then the
            // Nullable constructor wraps the result.
            ConvertNotNullableType(il, inputType, Nullable.GetUnderlyingType(outputType));
            il.Newobj(outputType.GetConstructor(new[] { Nullable.GetUnderlyingType(outputType) }));
        }

        /// <summary>
        /// Converts only when the decimal lies strictly between int.MinValue and int.MaxValue.
        /// Decimal.ToInt32 then truncates toward zero, so 3.7m gives 3 and -3.7m gives -3. Every
        /// other value, including exactly 2147483647m, gives 0 and never an exception.
        /// </summary>
        private static void ConvertDecimalToInt(GroboIL il, Type inputType, Type outputType)
        {
            var decimalVariable = il.DeclareLocal(typeof (decimal));
            il.Stloc(decimalVariable);
            CompilerHelper.EmitIfThenElse(
                il,
                () =>
                {
                    il.Ldloc(decimalVariable);
                    il.Ldc_I4(int.MaxValue);
                    ConvertIntOrLongToDecimal(il, typeof (int), typeof (decimal));
                    // Each half pushes the stored value and an int bound converted to decimal,
                    // then calls the decimal comparison operator taken from the lambda. And
                    // combines the two booleans into the condition.
                    il.Call(HackHelpers.GetMethodDefinition<decimal>(x => x < 0));
                    il.Ldloc(decimalVariable);
                    il.Ldc_I4(int.MinValue);
                    ConvertIntOrLongToDecimal(il, typeof (int), typeof (decimal));
                    il.Call(HackHelpers.GetMethodDefinition<decimal>(x => x > 0));
                    il.And();
                },
                () =>
                {
                    il.Ldloc(decimalVariable);
                    il.Call(typeof (decimal).GetMethod("ToInt32", new[] {typeof (decimal)}));
                },
                () => { il.Ldc_I4(0); });
        }

        private static void ConvertIntOrLongToDecimal(GroboIL il, Type inputType, Type outputType)
        {
            il.Newobj(outputType.GetConstructor(new[] {inputType}));
        }

        /// <summary>
        /// Expects the string on the stack. The parser's boolean result picks the branch: success
        /// gives the parsed value wrapped in a Nullable, failure gives a Nullable with no value.
        /// </summary>
        private static void ConvertStringToNullableSmth(GroboIL il, Type inputType, Type outputType)
        {
            var underlyingOutputType = Nullable.GetUnderlyingType(outputType);
            var variableToWriteParsed = il.DeclareLocal(underlyingOutputType);
            CompilerHelper.EmitIfThenElse(
                il, 
                () =>
                {
                    il.Ldloca(variableToWriteParsed);
                    var convertMethodInfo = GetConvertMethodInfo(underlyingOutputType);
                    il.Call(convertMethodInfo);
                },
                () =>
                {
                    il.Ldloc(variableToWriteParsed);
                    il.Newobj(outputType.GetConstructor(new[] {underlyingOutputType}));
                },
                () =>
                {
                    var defaultInstance = il.DeclareLocal(outputType);
                    il.Ldloca(defaultInstance);
                    il.Initobj(outputType);
                    il.Ldloc(defaultInstance);
                });
        }

        /// <summary>
        /// The chosen method is called with the string and the address of a local of the target
        /// type. Any target other than decimal or DateTime throws NotSupportedException at emit
        /// time.
        /// </summary>
        private static System.Reflection.MethodInfo GetConvertMethodInfo(Type outputType)
        {
            System.Reflection.MethodInfo convertMethodInfo;
            if (outputType == typeof (decimal))
            {
                convertMethodInfo = typeof (Interoperability.DecimalParser).GetMethod(
                    "TryParseDecimal",
                    new[] {typeof (string), typeof (decimal).MakeByRefType()});
            }
            else if (outputType == typeof (DateTime))
            {
                convertMethodInfo = typeof (Interoperability.DateParser).GetMethod(
                    "TryParse");
            }
            else
            {
                throw new NotSupportedException(string.Format("Can't convert string to {0}", outputType));
            }
            return convertMethodInfo;
        }

        /// <summary>
        /// A parse failure is not reported. The boolean result is popped, and the local is loaded
        /// with whatever the parser left in it.
        /// </summary>
        private static void ConvertStringToSmth(GroboIL il, Type inputType, Type outputType)
        {
            var defaultNullable = il.DeclareLocal(outputType);
            il.Ldloca(defaultNullable);
            var convertMethodInfo = GetConvertMethodInfo(outputType);
            il.Call(convertMethodInfo);
            il.Pop();
            il.Ldloc(defaultNullable);
        }

        /// <summary>
        /// Returns the type now on the stack; a non-nullable input emits nothing. Unlike the other
        /// public helpers, this is not an extension method.
        /// </summary>
        public static Type ConvertToNotNullable(GroboIL il, Type inputType)
        {
            var underlyingType = Nullable.GetUnderlyingType(inputType);
            if (underlyingType != null)
            {
                ConvertType(il, inputType, underlyingType);
                return underlyingType;
            }
            else
            {
                return inputType;
            }
        }

        /// <summary>
        /// Only decimal and DateTime get wrapped. Every other non-nullable type emits nothing and
        /// is returned unchanged.
        /// </summary>
        public static Type ConvertToNullable(this GroboIL il, Type srcType)
        {
            if (Nullable.GetUnderlyingType(srcType) != null)
            {
                return srcType;
            }
            if (srcType == typeof (decimal))
            {
                ConvertType(il, typeof (decimal), typeof (decimal?));
                return typeof (decimal?);
            }
            if (srcType == typeof (DateTime))
            {
                ConvertType(il, typeof (DateTime), typeof (DateTime?));
                return typeof (DateTime?);
            }
            return srcType;
        }

        /// <summary>
        /// An int goes straight to decimal?, so 5 becomes a wrapped 5m. All other types follow
        /// ConvertToNullable.
        /// </summary>
        public static Type ConvertToSystemType(this GroboIL il, Type srcType)
        {
            if (srcType == typeof (int))
            {
                ConvertType(il, typeof (int), typeof (decimal?));
                return typeof (decimal?);
            }
            srcType = ConvertToNullable(il, srcType);
            return srcType;
        }
    }
}
