/*
 * Node for an external method call. It keeps the method name, its parameter signature, the
 * argument operations, the target the method is invoked on, and a combined method-with-signature
 * string.
 */
using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class ExternalCallOperation : OperationBase
    {
        public ExternalCallOperation(string methodName, List<ParameterDescription> signature, List<IOperation> parameters, IOperation target, string methodWithSignature) : base(OperationType.ExternalCall)
        {
            Parameters = parameters;
            Target = target;
            MethodWithSignature = methodWithSignature;
            MethodName = methodName;
            Signature = signature;
        }

        public string MethodName { get; }

        public List<ParameterDescription> Signature { get; }

        public List<IOperation> Parameters { get; }

        public IOperation Target { get; }

        public string MethodWithSignature { get; }

        /// <summary>
        /// True when any ParameterDescription in Signature is marked out; an empty signature gives
        /// false.
        /// </summary>
        public bool HasOutParameter => Signature.Any(x=> x.IsOut);

        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet)
        {
            // Argument names come first, then the target's. The signature adds no variables, and
            // the sequence is built lazily.
            return
                Parameters.SelectMany(p => p.GetDirectlyUsedVariables(propertySet))
                    .Concat(Target.GetDirectlyUsedVariables(propertySet));
        }
    }
}
