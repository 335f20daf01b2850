/*
 * Emits IL that folds the current value into an aggregate field, in effect this.Field =
 * Method(this.Field, this.Current), with the field and the combining method taken from the
 * AggrInfo.
 */
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Dto;
using GrEmit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Aggr
{
    internal class DefaultAggrEmitter : IAggrEmitter
    {
        public void Emit(GroboIL il, FieldsContainer fieldsContainer, AggrInfo aggrInfo)
        {
            il.Ldarg(0);
            // Dup keeps a second copy of this beneath the call result, so the final Stfld still
            // has its target object.
            il.Dup();
            il.Ldfld(aggrInfo.Field);
            il.Ldarg(0);
            il.Ldfld(fieldsContainer.CurrentFieldInfo);
            il.SafeCall(aggrInfo.Method);
            il.Stfld(aggrInfo.Field);
        }
    }
}
