/*
 * Holds a regular expression pattern as a literal string operation; the pattern is fixed text with
 * no operands, so it never reports used variables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using GrEmit;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class RegexOperation : OperationBase
    {
        public RegexOperation(string pattern) : base(OperationType.Regex)
        {
            Pattern = pattern;
        }

        public string Pattern { get; }
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) => Enumerable.Empty<string>();
    }
}
