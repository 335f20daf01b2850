/*
 * Compiles a trim node into a null-safe call to string.Trim. The target string is stored in a
 * local and tested, and it is trimmed only when present; a null target yields null. With no trim
 * characters, the parameterless Trim is called, which strips whitespace. Otherwise a char array
 * holding the listed characters is built in IL and passed to Trim(char[]).
 */
using System;

using GrEmit;
using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
    internal class TrimOperationCompiler : OperationCompilerBase<TrimOperation>
    {
        public TrimOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
            :base(OperationType.Trim, operationCompilerFactory)
        {
        }

        protected override OperationResult Compile(TrimOperation operation, ICompilationContext context)
        {
            var type = OperationCompilerFactory.Compile(operation.Target, context);
            if (type != OperationResult.String)
                throw new NotSupportedException("Операцию 'trim' можно применять только к переменным типа 'string'");
            var il = context.Il;
            var target = il.DeclareLocal(typeof(string), "target");
            il.Stloc(target);
            // The condition reloads the target so that the branch follows whether it is null, and
            // both branches leave a single string on the stack.
            il.EmitIfThenElse(
                _ => il.Ldloc(target),
                _ =>
                {
                    il.Ldloc(target);
                    var chars = operation.TrimChars;
                    // Null and empty character lists both select the parameterless overload.
                    if(chars == null || chars.Length == 0)
                        il.SafeCall(typeof(string).GetMethod(nameof(string.Trim), new Type[] { }));
                    else
                    {
                        // The array length is known at compile time. For example, the characters
                        // '-' and '_' produce new char[2] with slots 0 and 1 filled.
                        il.Ldc_I4(chars.Length);
                        il.Newarr(typeof(char));
                        for(var i = 0; i < chars.Length; i++)
                        {
                            var c = chars[i];
                            // Dup keeps the array reference on the stack, because each Stelem
                            // consumes one copy; the reference left at the end becomes the Trim
                            // argument.
                            il.Dup();
                            il.Ldc_I4(i);
                            il.Ldc_I4(c);
                            il.Stelem(typeof(char));
                        }
                        il.SafeCall(typeof(string).GetMethod(nameof(string.Trim), new[] { typeof(char[]) }));
                    }
                }, 
                _ => il.Ldnull());
            return OperationResult.String;
        }
    }
}
