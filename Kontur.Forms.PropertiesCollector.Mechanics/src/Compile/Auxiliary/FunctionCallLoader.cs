/*
 * Inlines a call to a known function into the IL being emitted instead of calling a separate
 * method. Each argument is compiled and stored into a new local named after its parameter. The
 * body is then compiled with those locals as the context's current function locals, and the
 * previous locals are put back afterwards. Returns null for an unknown name, so the caller can
 * handle the call some other way.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using GrEmit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary
{
    internal class FunctionCallLoader : IFunctionLoader
    {
        private readonly Dictionary<string, IFunctionInfo> callNameToCallInfo;

        public FunctionCallLoader(Dictionary<string, IFunctionInfo> callNameToCallInfo)
        {
            this.callNameToCallInfo = callNameToCallInfo;
        }

        public Type TryLoadCall(
            CallOperation callOperation,
            IOperationCompilerFactory operationCompilerFactory,
            ICompilationContext context)
        {
            var callName = callOperation.Name;
            if (!callNameToCallInfo.ContainsKey(callName))
                return null;

            var il = context.Il;

            var callInfo = callNameToCallInfo[callName];

            // подготовка параметров
            var parameterNameToLocal = callInfo.FunctionParameters.Select((p, idx) => new { Idx = idx, Parameter = p }).
                ToDictionary(x => x.Parameter.Name, x => {
                    // ToDictionary runs this lambda eagerly and in parameter order, so arguments
                    // are evaluated left to right and argument i feeds parameter i; any extra
                    // arguments are never compiled.
                    var local = il.DeclareLocal(x.Parameter.Type.ToType(), x.Parameter.Name);
                    operationCompilerFactory.Compile(callOperation.Parameters[x.Idx], context);
                    il.Stloc(local);
                    return local;
                });

            var prevFuncLocals = context.CurrentFuncLocals;
            // The body sees only this call's parameters; restoring prevFuncLocals below lets an
            // enclosing function body keep resolving its own parameters after a nested call.
            context.CurrentFuncLocals = parameterNameToLocal;

            var callOperationResult = operationCompilerFactory.Compile(callInfo.Body, context);
            context.CurrentFuncLocals = prevFuncLocals;

            return callOperationResult.ToType();
        }
    }
}
