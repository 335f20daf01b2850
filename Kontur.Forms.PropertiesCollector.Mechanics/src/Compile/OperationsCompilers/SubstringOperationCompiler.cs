/*
 * Compiles a substring operation. The target, start and length operands are each compiled through
 * the factory and type-checked, then left on the stack, where a call to StringHelper.SafeSubstring
 * consumes all three and leaves one string. Each operand is checked right after it is compiled, so
 * a wrong type stops compilation before any later operand emits code.
 */
using System;

using GrEmit;
using Kontur.Forms.PropertiesCollector.Common.Parse;
using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
    internal class SubstringOperationCompiler : OperationCompilerBase<SubstringOperation>
    {
        public SubstringOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
            :base(OperationType.Substring, operationCompilerFactory)
        {
        }

        /// <summary>
        /// Pushes target, start and length in the parameter order of StringHelper.SafeSubstring.
        /// Start and length are decimal results, so each is converted to int first.
        /// </summary>
        protected override OperationResult Compile(SubstringOperation operation, ICompilationContext context)
        {
            var targetType = OperationCompilerFactory.Compile(operation.Target, context);
            // Only an exact String result passes. Any other result type throws at compile time,
            // before any IL for start is emitted.
            if(targetType != OperationResult.String)
                throw new InvalidOperationException($"The results type of 'target' node must be 'string', but was '{targetType}'");
            context.Il.LoadValueOrDefault(typeof(string));
            var startType = OperationCompilerFactory.Compile(operation.Start, context);
            if(startType != OperationResult.NullableDecimal)
                throw new InvalidOperationException($"The results type of 'start' node must be 'decimal', but was '{startType}'");
            // This conversion must come after start is compiled and before length is, because it
            // acts on the value at the top of the stack.
            context.Il.ConvertType(startType.ToType(), typeof(int));
            var lengthType = OperationCompilerFactory.Compile(operation.Length, context);
            if(lengthType != OperationResult.NullableDecimal)
                throw new InvalidOperationException($"The results type of 'length' node must be 'decimal', but was '{lengthType}'");
            context.Il.ConvertType(lengthType.ToType(), typeof(int));
            // GetMethod by name alone throws AmbiguousMatchException if SafeSubstring ever gets an
            // overload.
            context.Il.SafeCall(typeof(StringHelper).GetMethod(nameof(StringHelper.SafeSubstring)));
            // Callers check this returned type, so it must match SafeSubstring's string return for
            // later operations to accept the result.
            return OperationResult.String;
        }
    }
}
