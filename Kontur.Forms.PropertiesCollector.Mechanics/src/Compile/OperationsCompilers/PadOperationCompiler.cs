/*
 * Compiles a pad node into a call to string.PadLeft or string.PadRight. It pushes the target
 * string, then the width converted to int, then the first character of the padding string. That is
 * the instance-then-arguments order the call expects. Each child's result type is checked right
 * after the child is compiled.
 */
using System;
using System.Linq.Expressions;

using GrEmit;
using GrEmit.Utils;
using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
    internal class PadOperationCompiler : OperationCompilerBase<PadOperation>
    {
        public PadOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
            :base(OperationType.Pad, operationCompilerFactory)
        {
        }

        protected override OperationResult Compile(PadOperation operation, ICompilationContext context)
        {
            var il = context.Il;
            var targetType = OperationCompilerFactory.Compile(operation.Target, context);
            if(targetType != OperationResult.String)
                throw new InvalidOperationException($"The results type of 'target' node must be 'string', but was '{targetType}'");
            il.LoadValueOrDefault(typeof(string));
            var lengthType = OperationCompilerFactory.Compile(operation.TotalWidth, context);
            if(lengthType != OperationResult.NullableDecimal)
                throw new InvalidOperationException($"The results type of 'totalWidth' node must be 'decimal', but was '{lengthType}'");
            // The width arrives as a nullable decimal and is converted to the int that the width
            // parameter takes.
            il.ConvertType(lengthType.ToType(), typeof(int));
            var paddingType = OperationCompilerFactory.Compile(operation.PaddingChar, context);
            if(paddingType != OperationResult.String)
                throw new InvalidOperationException($"The results type of 'paddingChar' node must be 'string', but was '{paddingType}'");
            // The padding string is kept in a local so that the branch below can both test it and
            // reload it.
            var local = il.DeclareLocal(paddingType.ToType());
            il.Stloc(local);
            // A present padding string is reloaded, and otherwise a single space is used. For
            // example, Left kind with width 5 and no padding turns 'ab' into '   ab'.
            il.EmitIfThenElse(
                _il => _il.Ldloc(local),
                _il => _il.Ldloc(local),
                _il => _il.Ldstr(" "));
            // Index 0 together with the string indexer turns the padding string into the char
            // argument.
            il.Ldc_I4(0);
            il.SafeCall(HackHelpers.GetMethodDefinition((string x) => x[0]));
            // Only Left selects PadLeft; any other kind pads on the right.
            var methodName = operation.Kind == PadOperationKind.Left ? nameof(string.PadLeft) : nameof(string.PadRight);
            il.SafeCall(typeof(string).GetMethod(methodName, new[] { typeof(int), typeof(char) }));
            return OperationResult.String;
        }
    }
}
