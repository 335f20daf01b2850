/*
 * Emits a startup type into the module from a list of InternalCompilationResult values, using the
 * given namespace prefix.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters
{
    internal interface IStartupTypeEmitter
    {
        Type Emit(ModuleBuilder module, List<InternalCompilationResult> compilationResults, string namespacePrefix);
    }
}
