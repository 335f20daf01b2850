/*
 * Accepts a field when its runtime value is of the given type, or derives from or implements it.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.FieldsAnalyzer
{
    public class SearchCondition_IsDescendantOfType : SearchCondition
    {
        public SearchCondition_IsDescendantOfType(Type type)
        {
            this.type = type;
        }

        public override bool IsFieldAcceptable(object fieldValue)
        {
            // A null field value throws here, because GetType is called on it.
            return type.IsAssignableFrom(fieldValue.GetType());
        }

        public override string ToString()
        {
            return string.Format("является '{0}'", type);
        }

        private readonly Type type;
    }
}
