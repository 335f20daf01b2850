/*
 * Builds, once per factory, a table from operation type to compiler by scanning this assembly's
 * loadable types, and hands each compiler this factory. Compile looks up the operation's type and
 * passes the operation and context to the matching compiler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Kontur.Forms.Core.TypeLoading;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers
{
    /// <summary>
    /// Hands each operation to the compiler of its type. Every concrete IOperationCompiler of this
    /// assembly is created by reflection with this factory as its only constructor argument.
    /// </summary>
    internal class OperationCompilerFactory : IOperationCompilerFactory
    {
        private readonly Dictionary<OperationType, IOperationCompiler> compilers;

        public OperationCompilerFactory()
        {
            // ToDictionary throws when two compilers report the same OperationType. Activator
            // throws for a compiler with no constructor taking the factory. Either case makes the
            // factory's construction fail.
            compilers = Assembly.GetAssembly(GetType())
                                .GetLoadableTypes()
                                .Where(x => typeof(IOperationCompiler).IsAssignableFrom(x) && !x.IsAbstract && !x.IsInterface)
                                .Select(x => (IOperationCompiler)Activator.CreateInstance(x, (IOperationCompilerFactory)this))
                                .ToDictionary(x => x.OperationType);
        }

        public OperationResult Compile(IOperation operation, ICompilationContext context)
        {
            // An operation type with no compiler fails at compile time with
            // NotImplementedException.
            if (!compilers.TryGetValue(operation.OperationType, out var compiler))
                throw new NotImplementedException($"Не найден компилятор для операции '{operation.OperationType}'");
            return compiler.Compile(operation, context);
        }
    }
}
