/*
 * Describes rounding a target operation to a fixed count of fractional digits; the digit count is
 * a plain int, so only the target contributes used variables.
 */
using System.Collections.Generic;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class RoundOperation : OperationBase
    {
        public RoundOperation(IOperation target, int fractionalDigits) : base(OperationType.Round)
        {
            Target = target;
            FractionalDigits = fractionalDigits;
        }

        public IOperation Target { get; }
        public int FractionalDigits { get;}
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) => Target.GetDirectlyUsedVariables(propertySet);
    }
}
