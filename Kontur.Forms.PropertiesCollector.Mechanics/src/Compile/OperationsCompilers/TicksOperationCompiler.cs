/*
 * Compiles a ticks node. A nullable-date target is reduced to a DateTime and its Ticks property is
 * read. The long result is then converted to decimal?, so the value joins the numeric result type
 * that the other nodes use.
 */
using System;

using GrEmit;
using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
    internal class TicksOperationCompiler : OperationCompilerBase<TicksOperation>
    {
        public TicksOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
            :base(OperationType.Ticks, operationCompilerFactory)
        {
        }

        protected override OperationResult Compile(TicksOperation operation, ICompilationContext context)
        {
            var type = OperationCompilerFactory.Compile(operation.Target, context);
            // Other types fail with InvalidOperationException, whereas several sibling compilers
            // throw NotSupportedException.
            if(type != OperationResult.NullableDate)
                throw new InvalidOperationException("Операцию 'ticks' можно применять только к переменным типа 'date'");
            var il = context.Il;
            il.LoadRefValueOrDefault(type.ToType());
            il.SafeCall(typeof(DateTime).GetProperty(nameof(DateTime.Ticks)).GetGetMethod());
            // For example, one day after DateTime.MinValue gives 864000000000 ticks, which is
            // carried on as a decimal.
            il.ConvertType(typeof(long), typeof(decimal?));
            return OperationResult.NullableDecimal;
        }
    }
}
