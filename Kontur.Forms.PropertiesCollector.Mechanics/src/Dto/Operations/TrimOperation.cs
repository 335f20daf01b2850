/*
 * Describes trimming a target operation's value, optionally with an explicit set of characters;
 * TrimChars stays null when none are given.
 */
using System;
using System.Collections.Generic;
using GrEmit;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class TrimOperation : OperationBase
    {
        public TrimOperation(IOperation target, char[] trimChars = null) : base(OperationType.Trim)
        {
            Target = target;
            TrimChars = trimChars;
        }

        public IOperation Target { get; }
        public char[] TrimChars { get; }
        /// <summary>
        /// Trim characters are literal, so only the target adds used variables.
        /// </summary>
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) => Target.GetDirectlyUsedVariables(propertySet);
    }
}
