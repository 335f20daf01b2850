/*
 * Describes padding a target value to a total width with a padding character, where the width, the
 * character and the target are all operations and PadOperationKind gives the kind.
 */
using System.Collections.Generic;
using System.Linq;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class PadOperation : OperationBase
    {
        public PadOperation(IOperation totalWidth, IOperation paddingChar, IOperation target, ValueType type,
            PadOperationKind kind) : base(OperationType.Pad)
        {
            TotalWidth = totalWidth;
            PaddingChar = paddingChar;
            Target = target;
            Type = type;
            Kind = kind;
        }

        public IOperation TotalWidth { get; }
        public IOperation PaddingChar { get; }
        public IOperation Target { get; }
        public ValueType Type { get; }
        public PadOperationKind Kind { get; }

        /// <summary>
        /// Order is width, then padding character, then target; every part is asked, so a variable
        /// that sets the width is reported too.
        /// </summary>
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) =>
            TotalWidth.GetDirectlyUsedVariables(propertySet)
                .Concat(PaddingChar.GetDirectlyUsedVariables(propertySet))
                .Concat(Target.GetDirectlyUsedVariables(propertySet));
    }
}
