/*
 * Maps two-digit identity document type codes to their names in one static table shared by every
 * instance, and answers whether a given code or name appears in it. Each public method forwards to
 * a static helper, so instances carry no state of their own.
 */
using System.Collections.Specialized;

// ReSharper disable CheckNamespace
namespace TelnoVik.GARLENOR.Forms.Ndfl2
// ReSharper restore CheckNamespace
{
    public class IdentityDoc
    {
        /// <summary>
        /// The table is static readonly, so it is built once and shared by all instances.
        /// StringDictionary stores keys lowercased, which makes code lookups case-insensitive.
        /// </summary>
        private static readonly StringDictionary internalDictionary = new StringDictionary
            {
                {"03", "Свидетельство о рождении"},
                {"07", "Военный билет"},
                {"08", "Временное удостоверение, выданное взамен военного билета"},
                {"10", "Паспорт иностранного гражданина"},
                {"11", "Свидетельство о рассмотрении ходатайства о признании лица беженцем на территории Российской Федерации по существу"},
                {"12", "Вид на жительство в Российской Федерации"},
                {"13", "Удостоверение беженца"},
                {"14", "Временное удостоверение личности гражданина Российской Федерации"},
                {"15", "Разрешение на временное проживание в Российской Федерации"},
                {"18", "Свидетельство о предоставлении временного убежища на территории Российской Федерации"},
                {"21", "Паспорт гражданина Российской Федерации"},
                {"23", "Свидетельство о рождении, выданное уполномоченным органом иностранного государства"},
                {"24", "Удостоверение личности военнослужащего Российской Федерации"},
                {"91", "Иные документы"},
            };

        /// <summary>
        /// Returns a fixed caption for the field and does not read the table.
        /// </summary>
        public string Caption()
        {
            return "Код документа, удостоверяющего личность";
        }

        public bool HasCodeByCode(string code)
        {
            return hasCodeByCode(code);
        }

        public bool HasCodeByValue(string value)
        {
            return hasCodeByValue(value);
        }

        private static bool hasCodeByCode(string code)
        {
            // StringDictionary.ContainsKey throws ArgumentNullException for a null code, so pass
            // an empty string instead. Only exact two-digit keys match: "21" is found, while "021"
            // or "1" is not.
            return internalDictionary.ContainsKey(code);
        }

        private static bool hasCodeByValue(string value)
        {
            // Value lookup compares the whole name with case-sensitive equality and scans every
            // entry instead of hashing.
            return internalDictionary.ContainsValue(value);
        }
    }
}
