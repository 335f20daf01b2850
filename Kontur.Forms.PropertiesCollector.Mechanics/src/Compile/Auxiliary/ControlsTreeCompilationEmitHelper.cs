/*
 * Emits IL that dispatches on a string already on the evaluation stack. EmitSwitch takes the
 * string's hash code modulo the table length as an index into a string array read from a field of
 * argument 0. It checks that the slot holds an equal string, then jumps through an IL switch to
 * that slot's case code. EmitIfs compares against each literal in turn instead. Both end at a
 * shared default label, which is reached after any case and when nothing matches.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

using GrEmit;
using GrEmit.Utils;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary
{
    internal static class ControlsTreeCompilationEmitHelper
    {
        public static GroboIL.Local EmitAccessToTinyHashtable(GroboIL il, FieldInfo acceptedValuesField, string[] acceptedValues, out GroboIL.Label defaultLabel)
        {
            // Both the hash and the equality check need the value, so it is kept in a local.
            var switchValueLocal = il.DeclareLocal(typeof(string), "switchValue");
            il.Stloc(switchValueLocal);
            il.Ldarg(0);
            il.Ldfld(acceptedValuesField);
            il.Ldloc(switchValueLocal);
            il.SafeCall(HackHelpers.GetMethodDefinition<object>(o => o.GetHashCode()));
            il.Ldc_I4(acceptedValues.Length);
            il.Rem(true);
            var rem = il.DeclareLocal(typeof(int));
            // The slot index is kept for the caller's switch and also used to fetch the stored
            // string.
            il.Dup();
            il.Stloc(rem);
            il.Ldelem(typeof(string));
            il.Ldloc(switchValueLocal);
            il.SafeCall(stringEqualityOperator);
            // The label is only defined here; the caller must mark it, as EmitSwitch does at its
            // end.
            defaultLabel = il.DefineLabel("default");
            il.Brfalse(defaultLabel);
            return rem;
        }
        /// <summary>
        /// Resolves string's == operator, which compares contents rather than references.
        /// </summary>
        private static readonly MethodInfo stringEqualityOperator = HackHelpers.GetMethodDefinition<string>(s => s == "");

        public static void EmitSwitch(GroboIL il, FieldInfo acceptedValuesField, string[] acceptedValues, Action<GroboIL, string> caseEmitter)
        {
            var loc = EmitAccessToTinyHashtable(il, acceptedValuesField, acceptedValues, out var defaultLabel);
            il.Ldloc(loc);

            var labels = new GroboIL.Label[acceptedValues.Length];
            for (var j = 0; j < acceptedValues.Length; j++)
                labels[j] = defaultLabel;
            
            for (var j = 0; j < acceptedValues.Length; j++)
            {
                var acceptedValue = acceptedValues[j];
                if (acceptedValue == null) continue;
                labels[j] = il.DefineLabel("case_" + acceptedValue);
            }

            il.Switch(labels);
            il.Br(defaultLabel);

            for (var j = 0; j < acceptedValues.Length; j++)
            {
                var acceptedValue = acceptedValues[j];
                if (acceptedValue == null) continue;
                il.MarkLabel(labels[j]);
                caseEmitter(il, acceptedValue);
                il.Br(defaultLabel);
            }
            il.MarkLabel(defaultLabel);
        }

        public static void EmitIfs(this GroboIL il, string[] acceptedValues, Action<GroboIL, int, string> caseEmitter)
        {
            var defaultLabel = il.DefineLabel("default");
            // A single value is compared straight from the stack without a local.
            if (acceptedValues.Length == 1)
            {
                var str = acceptedValues[0];
                il.Ldstr(str);
                il.SafeCall(stringEqualityOperator);
                il.Brfalse(defaultLabel);
                caseEmitter(il, 0, str);
            }
            else
            {
                var switchValueLocal = il.DeclareLocal(typeof(string), "switchValue");
                il.Stloc(switchValueLocal);
                for (var i = 0; i < acceptedValues.Length; i++)
                {
                    var str = acceptedValues[i];
                    il.Ldloc(switchValueLocal);
                    il.Ldstr(str);
                    il.SafeCall(stringEqualityOperator);
                    var skipLabel = il.DefineLabel("next");
                    il.Brfalse(skipLabel);
                    caseEmitter(il, i, str);
                    il.Br(defaultLabel);
                    il.MarkLabel(skipLabel);
                }
            }

            il.MarkLabel(defaultLabel);
        }
    }
}
