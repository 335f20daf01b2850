/*
 * Node that applies a call predicate over a list variable. Its used variables are those of the
 * predicate call joined with those of the list.
 */
using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class AnyOperation : OperationBase
    {
        public AnyOperation(CallOperation predicate, VarOperation list) : base(OperationType.Any)
        {
            Predicate = predicate;
            List = list;
        }

        public CallOperation Predicate { get; }

        public VarOperation List { get; }
        /// <summary>
        /// Predicate names come first, then the list's, with duplicates not removed.
        /// </summary>
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) => Predicate.GetDirectlyUsedVariables(propertySet).Concat(List.GetDirectlyUsedVariables(propertySet));
    }
}
