/*
 * Accepts a field value only when it descends from the given type and is also an AbstractTypeName
 * with the given name. It does this by wrapping the two simpler conditions in a logical AND.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.FieldsAnalyzer
{
    public class SearchCondition_IsDescendantOfTypeAndAbstractTypeNameEquals : SearchCondition
    {
        public SearchCondition_IsDescendantOfTypeAndAbstractTypeNameEquals(Type fieldType, string typeNameToFind)
        {
            SearchCondition searchCondition_IsDescendantOfType = new SearchCondition_IsDescendantOfType(fieldType);
            SearchCondition searchCondition_AbstractTypeNameEquals = new SearchCondition_AbstractTypeNameEquals(typeNameToFind);
            // The type check comes first, so the name check runs only for values of the right
            // type, and ToString shows both parts in that order.
            this.searchCondition = new SearchCondition_LogicalAnd(searchCondition_IsDescendantOfType, searchCondition_AbstractTypeNameEquals);
        }

        public override bool IsFieldAcceptable(object fieldValue)
        {
            return searchCondition.IsFieldAcceptable(fieldValue);
        }

        public override string ToString()
        {
            return searchCondition.ToString();
        }

        private SearchCondition searchCondition;
    }
}
