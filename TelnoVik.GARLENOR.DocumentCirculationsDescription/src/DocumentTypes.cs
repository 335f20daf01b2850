/*
 * Base for per-circulation document-type sets. GetDocumentType asks a FieldsSelector, created once
 * per instance, for a value of this object matching a condition on DocumentType descent and name
 * equality, then casts the result to DocumentType.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription.FieldsAnalyzer;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription
{
    public class DocumentTypes
    {
        public DocumentTypes()
        {
            fieldsSelector = new FieldsSelector();
        }

        #region Методы

        public DocumentType GetDocumentType(string documentTypeName)
        {
            return (DocumentType)fieldsSelector.GetFieldValue(this, new SearchCondition_IsDescendantOfTypeAndAbstractTypeNameEquals(typeof (DocumentType), documentTypeName));
        }

		#endregion

		#region Поля

    	private FieldsSelector fieldsSelector;

		#endregion
	}
}
