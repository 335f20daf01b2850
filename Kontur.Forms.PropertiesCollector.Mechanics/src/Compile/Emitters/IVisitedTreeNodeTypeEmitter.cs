/*
 * Emits into a module a type built from the set of used paths, under the given namespace prefix.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters
{
    internal interface IVisitedTreeNodeTypeEmitter
    {
        Type Emit(ModuleBuilder module, IEnumerable<string> usedPaths, string namespacePrefix);
    }
}
