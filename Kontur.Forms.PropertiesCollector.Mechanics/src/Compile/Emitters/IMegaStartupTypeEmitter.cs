/*
 * Emits into a module one type that combines several startup types, each keyed by id and paired
 * with a list of int gfv values.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters
{
    internal interface IMegaStartupTypeEmitter
    {
        Type Emit(ModuleBuilder module, Dictionary<string, (Type startupType, List<int> gfvs)> idToStartupTypeAndGfvs);
    }
}
