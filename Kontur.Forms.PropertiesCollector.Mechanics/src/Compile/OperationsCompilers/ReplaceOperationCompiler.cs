/*
 * Compiles a replace node into a guarded call to string.Replace(string, string). It compiles the
 * target, the old value and the new value in that order and checks that each is String. Two
 * runtime checks jump to a shared end label, so a null target or an empty old value leaves the
 * target unchanged on the stack.
 */
using System;

using GrEmit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
    internal class ReplaceOperationCompiler : OperationCompilerBase<ReplaceOperation>
    {
        public ReplaceOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
            :base(OperationType.Replace, operationCompilerFactory)
        {
        }

        protected override OperationResult Compile(ReplaceOperation operation, ICompilationContext context)
        {
            var targetResultType = OperationCompilerFactory.Compile(operation.Target, context);
            if (targetResultType != OperationResult.String)
                throw new NotSupportedException("В операции 'replace' все аргументы должны быть типа 'string'");

            var il = context.Il;
            var end = il.DefineLabel("end");
            // Dup keeps one copy of the target for the Replace call while Brfalse consumes the
            // other. On null, the remaining copy (null) becomes the result.
            il.Dup();
            il.Brfalse(end);

            var oldValueType = OperationCompilerFactory.Compile(operation.OldValue, context);
            if (oldValueType != OperationResult.String)
                throw new NotSupportedException("В операции 'replace' все аргументы должны быть типа 'string'");

            var oldValueLocal = il.DeclareLocal(typeof(string), "oldValue");
            // The old value goes into a local so that IsNullOrEmpty can test it and it can still
            // be reloaded as the Replace argument.
            il.Stloc(oldValueLocal);
            il.Ldloc(oldValueLocal);
            il.SafeCall(typeof(string).GetMethod(nameof(string.IsNullOrEmpty)));
            // string.Replace rejects a null or empty old value, so such a value skips the call.
            // For example, replace('abc', '', 'x') yields 'abc'.
            il.Brtrue(end);
            il.Ldloc(oldValueLocal);

            var newValueType = OperationCompilerFactory.Compile(operation.NewValue, context);
            if (newValueType != OperationResult.String)
                throw new NotSupportedException("В операции 'replace' все аргументы должны быть типа 'string'");

            il.SafeCall(typeof(string).GetMethod(nameof(string.Replace), new[] { typeof(string), typeof(string) }));
            // Both jumps arrive here with only the target on the stack, which matches the stack
            // after Replace returns.
            il.MarkLabel(end);
            return OperationResult.String;
        }
    }
}
