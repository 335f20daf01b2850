/*
 * Reads an FSS report's form version. It parses the report content into a document, takes the
 * document's account description property, and returns the version captured by a regular
 * expression from that text. It throws ApplicationException when the description is missing or
 * contains no version.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fss
{
    using System;
    using System.Text.RegularExpressions;

    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
    using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;
    using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders;
    using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
    using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

    public class FssFormVersionExtractor : IFssFormVersionExtractor
    {
        public FssFormVersionExtractor(
            [NotNull] IKELiteDocumentsCreator landaNexDocumentsCreator)
        {
            this.landaNexDocumentsCreator = landaNexDocumentsCreator ?? throw new ArgumentNullException(nameof(landaNexDocumentsCreator));
        }

        public string ExtractFrom(IFssReportDocument document)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            var description = this.GetDescriptionProperty(document);
            // Only the first match is used. A description containing "код: 0.12" yields "0.12".
            var match = this.formVersionRegex.Match(description);
            if (!match.Success)
            {
                throw new ApplicationException("Не удалось извлечь версию формы из описания документа.");
            }

            // Group 1 holds the whole "0." plus digits; group 2 would hold only the digits.
            return match.Groups[1].Value;
        }

        private string GetDescriptionProperty(IFssReportDocument document)
        {
            // The stream is disposed once the description string is read; the returned string does
            // not depend on it.
            using (var contentStream = document.GetContentStream())
            {
                LandaNexDocument kelDocument = this.landaNexDocumentsCreator.GetLandaNexFssDocument(contentStream, new LandaNexInputProperties());
                var description = kelDocument.AdditionalProperties.AccountDescription;
                // A null description is reported separately so that the regex is never run on
                // null. An empty description reaches the regex and fails to match there instead.
                if (description == null)
                {
                    throw new ApplicationException("Не удалось получить описание документа.");
                }

                return description;
            }
        }

        /// <summary>
        /// Needs the literal prefix, a colon and one space before "0." and at least one digit, so
        /// "код: 1.5" or "код:0.5" gives no match.
        /// </summary>
        private readonly Regex formVersionRegex = new Regex("код: (0\\.(\\d+))");
        private readonly IKELiteDocumentsCreator landaNexDocumentsCreator;
    }
}
