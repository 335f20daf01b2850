/*
 * Base for per-circulation transaction-type sets. It keeps the owning DCType for subclasses to
 * pass into each TransactionType they create. It resolves a type by name through a FieldsSelector
 * condition on TransactionType descent and name equality.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription.FieldsAnalyzer;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription
{
    public class TransactionTypes
    {
        public TransactionTypes(DCType dcType)
        {
            fieldsSelector = new FieldsSelector();
            // Subclass constructor bodies read DCType after this runs, so the value is in place
            // before they build their entries.
            this.dcType = dcType;
        }

        #region Методы

        public TransactionType GetTransactionType(string transactionTypeName)
        {
            return (TransactionType)fieldsSelector.GetFieldValue(this, new SearchCondition_IsDescendantOfTypeAndAbstractTypeNameEquals(typeof(TransactionType), transactionTypeName));
        }
        
        #endregion

        #region Свойства

        public DCType DCType
        {
            get { return dcType; }
        }
        
        #endregion

        #region Поля

        private FieldsSelector fieldsSelector;
        private DCType dcType;
        
        #endregion
    }
}
