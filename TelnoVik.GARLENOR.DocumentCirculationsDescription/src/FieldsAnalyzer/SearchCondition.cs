/*
 * Provides predicates for choosing a field value: an abstract test, a logical AND over several
 * tests, and a test that a value is an AbstractTypeName with a given name. Each condition can
 * render itself as readable text through ToString.
 */
using System.Text;

using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.FieldsAnalyzer
{
    public abstract class SearchCondition
    {
        public abstract bool IsFieldAcceptable(object fieldValue);
    }

    public class SearchCondition_LogicalAnd : SearchCondition
    {
        public SearchCondition_LogicalAnd(params SearchCondition[] searchConditions)
        {
            this.searchConditions = searchConditions;
        }

        /// <summary>
        /// Stops at the first condition that rejects the value. An empty list accepts every value,
        /// and a null array throws as soon as the loop starts.
        /// </summary>
        public override bool IsFieldAcceptable(object fieldValue)
        {
            foreach (SearchCondition searchCondition in searchConditions)
            {
                if (!searchCondition.IsFieldAcceptable(fieldValue))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Wraps the parts in single quotes and puts a semicolon and space after each one, so parts
        /// rendering as X and Y give 'X; Y; '.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("'");
            foreach (SearchCondition searchCondition in searchConditions)
            {
                sb.AppendFormat("{0}; ", searchCondition);
            }
            sb.Append("'");
            return sb.ToString();
        }

        private SearchCondition[] searchConditions;
    }

    public class SearchCondition_AbstractTypeNameEquals : SearchCondition
    {
        public SearchCondition_AbstractTypeNameEquals(string typeNameToFind)
        {
            this.typeNameToFind = typeNameToFind;
        }

        public override bool IsFieldAcceptable(object fieldValue)
        {
            // Any value that is not an AbstractTypeName, null included, is rejected instead of
            // throwing.
            AbstractTypeName abstractTypeName = fieldValue as AbstractTypeName;
            if (abstractTypeName == null)
                return false;
            // Plain string equality is used here, which is ordinal and case-sensitive.
            return abstractTypeName.Name == typeNameToFind;
        }

        public override string ToString()
        {
            return string.Format("тип с именем '{0}'", typeNameToFind);
        }

        private string typeNameToFind;
    }
}
