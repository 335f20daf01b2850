/*
 * InvalidOperationException whose Russian message reports that the named field has not been
 * initialized.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Exceptions
{
    public class FieldIsNullException : InvalidOperationException
    {
        public FieldIsNullException(string fieldName) : base("Поле \"" + fieldName + "\" не проинициализировано.")
        {
        }
    }
}
