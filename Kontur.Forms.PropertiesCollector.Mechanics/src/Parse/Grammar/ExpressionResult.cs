/*
 * Node of an expression tree: an operation type plus a list of child expression results, so each
 * operand can itself be a nested expression.
 */
using System.Collections.Generic;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar
{
    internal class ExpressionResult : IExpressionResult
    {
        public ExpressionResult(OperationType operationType, List<IExpressionResult> operands)
        {
            OperationType = operationType;
            Operands = operands;
        }

        public OperationType OperationType { get; }
        public List<IExpressionResult> Operands { get; }
    }
}
