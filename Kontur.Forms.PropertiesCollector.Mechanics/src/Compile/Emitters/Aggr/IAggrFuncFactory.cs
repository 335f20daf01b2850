/*
 * Maps an aggregate function name to the IAggrEmitter that emits it.
 */
namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Aggr
{
    internal interface IAggrFuncFactory
    {
        IAggrEmitter Get(string aggrFunc);
    }
}
