/*
 * Exception whose message names an unrecognized document's runtime type and its DocType string.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
    public class FormatsConversionException : Exception
    {
        public FormatsConversionException(Type type, string documentType)
            : base($"Не удалось распознать документ с типом '{type}' и DocType '{documentType}'")
        {
        }
    }
}
