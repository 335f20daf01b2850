/*
 * Extracts labelled values from a provider's plain-text confirmation: organization name,
 * inspection code, organization id, report file name, recipient, a comment flag and a list of
 * forms. The constructor normalizes the text to LF once. Each property then runs its own regex
 * over that string on every access, with nothing cached. Single-value regexes use Multiline mode
 * with a lazy capture and a trailing \s*, so spaces around the value are dropped. FormsList works
 * in two passes: it first isolates the block after the forms-list label, then picks each
 * dash-prefixed line inside it.
 */
using System;
using System.Text.RegularExpressions;
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport
{
    public class ConfirmationContentParser
    {
        private static readonly Regex organizationNameRegex = new Regex(@"^\s*Название организации\:\s*(?<organizationName>.+?)\s*$", RegexOptions.Multiline | RegexOptions.Compiled);
        private static readonly Regex territoryInspectionCodeRegex = new Regex(@"^\s*Код ИФНС по месту учета налогоплательщика\:\s*(?<inspectionCode>.+?)\s*$", RegexOptions.Multiline | RegexOptions.Compiled);
        private static readonly Regex organizationIdRegex = new Regex(@"^\s*Идентификатор организации\:\s*(?<organizationId>.+?)\s*$", RegexOptions.Multiline | RegexOptions.Compiled);
        private static readonly Regex nameRegex = new Regex(@"^\s*Имя файла с отчетом\:\s*(?<name>.+?)\s*$", RegexOptions.Multiline | RegexOptions.Compiled);
        private static readonly Regex recipientRegex = new Regex(@"^\s*Получатель\:\s*(?<recipient>.+?)\s*$", RegexOptions.Multiline | RegexOptions.Compiled);
        /// <summary>
        /// Lazily captures everything after the forms-list label up to the first empty line (^$).
        /// If no empty line follows the label, there is no match.
        /// </summary>
        private static readonly Regex formsListBlockRegex = new Regex(@"^\s*Список форм\:(?<forms>(.|\n)*?)^$", RegexOptions.Multiline | RegexOptions.Compiled);
        private static readonly Regex formsListRegex = new Regex(@"^\s*\-\s*(?<form>.+?)\s*$", RegexOptions.Multiline | RegexOptions.Compiled);

        private readonly string providerConfirmation;

        /// <summary>
        /// Byte input is decoded with RussianEncodings.Enc866 and then handled like string input.
        /// </summary>
        public ConfirmationContentParser(byte[] providerConfirmation)
            :this(providerConfirmation.DecodeString(RussianEncodings.Enc866))
        {
        }

        public ConfirmationContentParser(string providerConfirmation)
        {
            // Normalizing CRLF to LF is what lets ^$ in the forms-block regex find a blank line,
            // because under CRLF that line would still hold \r and would not match.
            this.providerConfirmation = providerConfirmation.Replace("\r\n", "\n");
        }

        public string ReportName { get { return StringUtils.MatchString(nameRegex, "name", providerConfirmation); } }
        public string SubjectId { get { return StringUtils.MatchString(organizationIdRegex, "organizationId", providerConfirmation); } }
        public string SubjectName { get { return StringUtils.MatchString(organizationNameRegex, "organizationName", providerConfirmation); } }

        [CanBeNull]
        public string TerritoryInspectionCode
        {
            get
            {
                Match match = territoryInspectionCodeRegex.Match(providerConfirmation);
                // Returns null, not an empty string, when the label is absent.
                return match.Success ? match.Groups["inspectionCode"].Value : null;
            }
        }

        public string Recipient { get { return StringUtils.MatchString(recipientRegex, "recipient", providerConfirmation, String.Empty); } }

        /// <summary>
        /// Lowercasing the whole text makes the phrase search case-insensitive.
        /// </summary>
        public bool HasComment { get { return providerConfirmation.ToLowerInvariant().Contains("к отчету приложен комментарий"); } }

        public string FormsList
        {
            get
            {
                string forms = StringUtils.MatchString(formsListBlockRegex, "forms", providerConfirmation);
                var matches = formsListRegex.Matches(forms);
                var sl = new string[matches.Count];
                for(int i=0; i<matches.Count; i++)
                    sl[i] = matches[i].Groups["form"].Value;
                string result = string.Join("; ", sl);
                // Items are joined with "; ", so the lines "- A" and "- B" give "A; B". A result
                // longer than 1024 characters is cut to its first 1024, possibly in the middle of
                // an item.
                return result.Length <= 1024 ? result : result.Substring(0, 1024);
            }
        }
    }
}
