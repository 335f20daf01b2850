/*
 * Compiles a CallOperation within a compilation context, using the given operation compiler
 * factory, and returns the CLR type of the emitted result.
 */
using System;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary
{
    internal interface IFunctionLoader
    {
        Type TryLoadCall(CallOperation callOperation,
            IOperationCompilerFactory operationCompilerFactory, ICompilationContext context);
    }
}
