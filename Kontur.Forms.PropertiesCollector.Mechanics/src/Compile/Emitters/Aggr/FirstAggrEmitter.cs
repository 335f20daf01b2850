/*
 * Emits IL for the "first" aggregate. The current value is copied into the aggregate field only
 * when the parent count equals one, so only the first counted element sets it. No combining method
 * is called.
 */
using System.Linq.Expressions;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Dto;
using GrEmit;
using GrEmit.Utils;
using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Aggr
{
    internal class FirstAggrEmitter : IAggrEmitter
    {
        public void Emit(GroboIL il, FieldsContainer fieldsContainer, AggrInfo aggrInfo)
        {
            var fieldInfo = aggrInfo.Field;
            // The first lambda builds the condition and the second builds the body that runs when
            // the condition holds.
            CompilerHelper.EmitIfThen(il,
                _il =>
                {
                    _il.Ldarg(0);
                    // The parent count field is read as decimal? and converted to decimal before
                    // the comparison.
                    _il.Ldfld(fieldsContainer.CountParentFieldInfo);
                    ConvertCompilerHelper.ConvertType(_il, typeof(decimal?), typeof(decimal));
                    CompilerHelper.LoadDecimal(_il, decimal.One);
                    // The count and the constant one are both on the stack. They are compared
                    // through the decimal equality operator taken from the lambda, so the constant
                    // zero inside the lambda is never used.
                    _il.SafeCall(
                        HackHelpers.GetMethodDefinition((decimal x) => (object)(x == (decimal)0)));
                },
                _il =>
                {
                    _il.Ldarg(0);
                    _il.Ldarg(0);
                    _il.Ldfld(fieldsContainer.CurrentFieldInfo);
                    _il.Stfld(fieldInfo);
                });
        }
    }
}
