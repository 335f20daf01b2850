using System.Collections.Generic;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class ExistsOperation : OperationBase
    {
        /// <summary>
        /// Match defaults to empty and is never reported as a dependency. The named variable is
        /// kept in a split even when the check would find it absent.
        /// </summary>
        public ExistsOperation(string varName, string match = "") : base(OperationType.Exists)
        {
            VarName = varName;
            Match = match;
        }
        
        public string VarName { get; }
        
        public string Match { get; }

        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet)
        {
            // выражения exists, в которых возможно указать несколько переменных через запятую, разрешается только в VmpPropertyService
            // поэтому здесь об этом можно не заботиться и возвращать уже фактическое имя свойства без разбиения по запятой
            return new[] { VarName };
        }
    }
}
