/*
 * Contract for the state that operation compilers share while emitting IL. It exposes the GroboIL
 * emitter, the module builder, the locals of the function being compiled and the prefixes, and it
 * forwards loads of variables, aggregates, calls, regexes, globals and plugin fields. Both Dto
 * namespaces are imported, so the alias picks the Auxiliary OperationResult.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using GrEmit;
using Kontur.Forms.PropertiesCollector.Common.Interoperability;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary
{
    internal interface ICompilationContext
    {
        GroboIL Il { get; }
        ModuleBuilder ModuleBuilder { get; }
        /// <summary>
        /// Settable so the caller can swap in a function's locals. VariableLoader checks it for
        /// null and, when it is set, a name found here shadows every variable except those starting
        /// with "$".
        /// </summary>
        Dictionary<string, GroboIL.Local> CurrentFuncLocals { get; set; }

        string Prefix { get; }
        string NamespacePrefix { get; }
        OperationResult LoadVariable(string name, string operationMatch, IOperationCompilerFactory operationCompilerFactory);
        /// <summary>
        /// Overload with an aggregate function name. It is matched together with operationMatch
        /// against the aggregate entries of a variable.
        /// </summary>
        OperationResult LoadVariable(string name, string aggrFunc, string operationMatch,
            IOperationCompilerFactory operationCompilerFactory);

        Type LoadCall(CallOperation callOperation, IOperationCompilerFactory operationCompilerFactory);
        void LoadRegex(RegexOperation regexOperation);
        Type LoadGlobal(string operationName);
        FieldInfo GetPluginField(string pluginName);
        /// <summary>
        /// VariableLoader stores this local as the service variable "$index".
        /// </summary>
        void InitializeIndex(GroboIL.Local index);
    }
}
