/*
 * Classifies operation types with two fixed sets: the six comparisons (Eq, Le, Lt, Ge, Gt, NEq)
 * and the two logic operators And and Or. Any other type answers false to both checks. The sets
 * are built once and are only read afterwards.
 */
using System.Collections.Generic;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal static class OperationTypeExtensions
    {
        private static readonly HashSet<OperationType> compareOperations = new HashSet<OperationType>
        {
            OperationType.Eq,
            OperationType.Le,
            OperationType.Lt,
            OperationType.Ge,
            OperationType.Gt,
            OperationType.NEq
        };
        
        private static readonly HashSet<OperationType> logicOperations = new HashSet<OperationType>
        {
            OperationType.And,
            OperationType.Or
        };

        public static bool IsCompare(this OperationType operation) => compareOperations.Contains(operation);
        public static bool IsLogic(this OperationType operation) => logicOperations.Contains(operation);
    }
}
