/*
 * Emits IL that turns the value on the stack into a string, leaving the string in its place. Enums
 * use their own ToString. For other values, a non-null value is unwrapped from Nullable if needed
 * and formatted with the richest ToString overload its type offers: (format, provider), then
 * (provider), then the parameterless one. Providers come from CustomCultureInfo, which is the
 * invariant culture with a space as the thousands separator. For example, 1234.5m with format "N2"
 * becomes "1 234.50".
 */
using System;
using System.Globalization;
using GrEmit;

namespace Kontur.Forms.Flash.Utils.Emit
{
    public static class StringifyCompilerHelper
    {
        public static void ConvertToStringFormat(GroboIL il, Type inputType, string format = null)
        {
            // A string is already in its final form, so nothing is emitted.
            if (inputType == typeof (string))
                return;
            #region locals

            var nullableObjectToStringify = il.DeclareLocal(inputType);
            il.Stloc(nullableObjectToStringify);

            #endregion

            if (inputType.IsEnum)
            {
                il.Ldloca(nullableObjectToStringify);
                // The call is made with the enum type as the constraint, so the address of the
                // local serves as the receiver without explicit boxing.
                il.Call(typeof (object).GetMethod("ToString", Type.EmptyTypes), inputType);
                return;
            }
            CompilerHelper.EmitIfThenElse(
                il,
                _il => { CompilerHelper.IsNotNull(_il, inputType, nullableObjectToStringify); },
                _il =>
                {
                    _il.Ldloc(nullableObjectToStringify);
                    // Unwraps a Nullable; any other type comes back unchanged.
                    var notNullableObjectToStringify = ConvertCompilerHelper.ConvertToNotNullable(_il, inputType);
                    var notNullable = il.DeclareLocal(notNullableObjectToStringify);
                    il.Stloc(notNullable);
                    // A value type receiver must be passed by address for an instance call.
                    if (notNullableObjectToStringify.IsValueType)
                        _il.Ldloca(notNullable);
                    else
                        _il.Ldloc(notNullable);

                    var toStringMethodInfo = notNullableObjectToStringify.GetMethod("ToString", new[] {typeof (string), typeof (IFormatProvider)});
                    if (toStringMethodInfo != null)
                    {
                        // A null format makes the (format, provider) overload use its default
                        // format.
                        if (format != null)
                            _il.Ldstr(format);
                        else
                            _il.Ldnull();
                    }
                    else
                    { 
                        toStringMethodInfo = notNullableObjectToStringify.GetMethod("ToString", new[] {typeof (IFormatProvider)});
                    }

                    if (toStringMethodInfo != null)
                        _il.Call(typeof (StringifyCompilerHelper).GetProperty("CustomCultureInfo").GetGetMethod());
                    else
                        toStringMethodInfo = notNullableObjectToStringify.GetMethod("ToString", Type.EmptyTypes);

                    _il.Callnonvirt(toStringMethodInfo);
                },
                _il =>
                {
                    CompilerHelper.EmitIfThenElse(
                        _il,
                        __il => { CompilerHelper.IsRealNull(il, inputType, nullableObjectToStringify); },
                        __il => { il.Ldnull(); },
                        __il =>
                        {
                            if (inputType.IsValueType)
                                _il.Ldloca(nullableObjectToStringify);
                            else
                                _il.Ldloc(nullableObjectToStringify);
                            il.Callnonvirt(inputType.GetMethod("ToString", Type.EmptyTypes));
                        });
                });
        }

        static StringifyCompilerHelper()
        {
            // InvariantCulture is read-only, so it is cloned to get a copy whose group separator
            // can be changed.
            CustomCultureInfo = (CultureInfo) CultureInfo.InvariantCulture.Clone();
            CustomCultureInfo.NumberFormat.NumberGroupSeparator = " ";
        }

        public static CultureInfo CustomCultureInfo { get; }
    }
}
