/*
 * Emits into a GroboIL the code for one aggregate, described by AggrInfo, over a FieldsContainer.
 */
using GrEmit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Dto;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Aggr
{
    internal interface IAggrEmitter
    {
        void Emit(GroboIL il, FieldsContainer fieldsContainer, AggrInfo aggrInfo);
    }
}
