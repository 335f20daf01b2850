/*
 * Negation node over a single operand; it keeps Target and forwards variable queries to it with
 * the same property set.
 */
using System;
using System.Collections.Generic;
using GrEmit;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    /// <summary>
    /// Logical negation of Target; reports Target's variables unchanged.
    /// </summary>
    internal class NotOperation : OperationBase
    {
        /// <summary>
        /// The base constructor records OperationType.Not as this node's kind, and Target is stored
        /// as given.
        /// </summary>
        public NotOperation(IOperation target) : base(OperationType.Not)
        {
            Target = target;
        }

        public IOperation Target { get; }
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) => Target.GetDirectlyUsedVariables(propertySet);
    }
}
