/*
 * Builds an EDPFR file name from a UPFR code, a form name, a registration number, an optional date
 * and a document id. Two prefix lists decide whether the registration number and the normalized
 * UPFR code are included. Form name, date and Guid always follow, joined by underscores and ending
 * in .XML.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR.Tools
{
    public static class EdPfrFilenameGenerator
    {
        /// <summary>
        /// Forms whose file names carry the registration number after ПФР. РСВ-2 and РВ-3 are
        /// absent from this list, and СЗВ-ТД is present.
        /// </summary>
        private static readonly string[] formsWithRegNumberInFilename = {EdpfrForms.SzvM,
                                                                            EdpfrForms.SzvStag,
                                                                            EdpfrForms.SzvKorr,
                                                                            EdpfrForms.SzvIsh,
                                                                            EdpfrForms.Odv1,
                                                                            EdpfrForms.SzvTd,
                                                                        };

        /// <summary>
        /// Forms whose file names carry the six-digit UPFR code. Unlike the list above, СЗВ-ТД is
        /// missing here, and РСВ-2 and РВ-3 are present.
        /// </summary>
        private static readonly string[] formsWithUpfrCodeInFilename = {EdpfrForms.Rsv2,
                                                                             EdpfrForms.Rv3,
                                                                             EdpfrForms.SzvM,
                                                                             EdpfrForms.SzvStag,
                                                                             EdpfrForms.SzvKorr,
                                                                             EdpfrForms.SzvIsh,
                                                                             EdpfrForms.Odv1,
                                                                         };

        public static string Generate(string upfrCode, string formName, string regNumber, DateTime? documentDateTime, Guid documentId)
        {
            // The pattern is unanchored, so any string that contains six digits with an optional
            // middle dash passes, and the whole string is kept with only its dashes removed. Null
            // or nonmatching input becomes 000000.
            var normalizedUpfrCode = upfrCode != null && Regex.Match(upfrCode, @"\d{3}[-]?\d{3}").Success
                                         ? upfrCode.Replace("-", "")
                                         : "000000";
            var sb = new StringBuilder();
            sb.Append("ПФР");
            if(DoesFileNameContainRegNumber(formName))
                sb.Append("_").Append(regNumber);
            if(DoesFileNameContainUpfrCode(formName))
                sb.Append("_").Append(normalizedUpfrCode);
            sb.Append("_").Append(formName);
            // Example: Generate("123-456", "СЗВ-М", "R", null, id) gives
            // ПФР_R_123456_СЗВ-М_00000000_, then the hyphenated Guid and .XML.
            sb.Append("_").Append(documentDateTime.HasValue ? documentDateTime.Value.ToString("yyyyMMdd") : "00000000");
            sb.Append("_").Append(documentId.ToString("D"));
            sb.Append(".XML");
            return sb.ToString();
        }

        private static bool DoesFileNameContainRegNumber(string formName)
        {
            // This is a prefix test, so a form name that has a suffix after a listed name still
            // matches.
            return formsWithRegNumberInFilename.Any(formName.StartsWith);
        }

        private static bool DoesFileNameContainUpfrCode(string formName)
        {
            return formsWithUpfrCodeInFilename.Any(formName.StartsWith);
        }
    }
}
