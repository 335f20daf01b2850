/*
 * Picks the emitter that writes IL for an aggregate function by name: "first" gets the one shared
 * FirstAggrEmitter, any other name gets a new DefaultAggrEmitter.
 */
using System.Collections.Generic;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Aggr
{
    internal class AggrFuncFactory : IAggrFuncFactory
    {
        private readonly Dictionary<string, IAggrEmitter> aggrTypeToEmitter = new Dictionary<string, IAggrEmitter>()
        {
            {"first", new FirstAggrEmitter()}
        };

        public IAggrEmitter Get(string aggrFunc)
        {
            // A null name throws here, because Dictionary rejects null keys.
            if (!aggrTypeToEmitter.ContainsKey(aggrFunc))
            {
                return new DefaultAggrEmitter();
            }
            return aggrTypeToEmitter[aggrFunc];
        }
    }
}
