/*
 * Pairs an emitted IL local with the OperationResult describing what it holds; both are fixed at
 * construction.
 */
using GrEmit;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary
{
    internal class CompilationVarInfo
    {
        public CompilationVarInfo(GroboIL.Local local, OperationResult resultType)
        {
            Local = local;
            ResultType = resultType;
        }

        public GroboIL.Local Local { get; }
        public OperationResult ResultType { get; }
    }
}
