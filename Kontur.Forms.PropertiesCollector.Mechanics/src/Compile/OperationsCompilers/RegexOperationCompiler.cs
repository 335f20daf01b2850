/*
 * Compiles a regex node by handing the whole operation to the compilation context, which emits the
 * load. The node reports the Regex type as its result, so parent nodes treat the value as a Regex
 * object.
 */
using System.Text.RegularExpressions;

using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
    internal class RegexOperationCompiler : OperationCompilerBase<RegexOperation>
    {
        public RegexOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
            :base(OperationType.Regex, operationCompilerFactory)
        {
        }

        protected override OperationResult Compile(RegexOperation operation, ICompilationContext context)
        {
            context.LoadRegex(operation);
            // Unlike most compilers here, this one compiles no child operands through the factory.
            return typeof(Regex).ToOperationResult();
        }
    }
}
