/*
 * Compares an FSS report with a signing certificate and returns a check protocol. The report
 * content is parsed into a document. Its INN and OGRN, plus the report's registration number, are
 * compared with the values the certificate helper finds in the certificate. Each mismatch becomes
 * a warning text. The protocol counts only warnings, with error and fatal counts fixed at zero,
 * and holds them in one warning message group, or in no group when nothing differs.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fss
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using TelnoVik.GARLENOR.Cryptography;
    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.CheckFss.Data;
    using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Helpers;
    using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
    using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
    using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
    using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

    public class FssCertComplianceChecker : IFssCertComplianceChecker
    {
        public FssCertComplianceChecker(
            [NotNull] ICertificateHelper certificateHelper,
            [NotNull] IKELiteDocumentsCreator landaNexDocumentsCreator)
        {
            this.certificateHelper = certificateHelper ?? throw new ArgumentNullException(nameof(certificateHelper));
            this.landaNexDocumentsCreator = landaNexDocumentsCreator ?? throw new ArgumentNullException(nameof(landaNexDocumentsCreator));
        }

        public CheckFssKopfProtocol Check(IFssReportDocument report, Certificate x509Certificate)
        {
            LandaNexFssDocument kelDocument;
            // The stream is disposed right after parsing; only fields already copied into the
            // parsed document are read afterwards.
            using (var contentStream = report.GetContentStream())
            {
                kelDocument = this.landaNexDocumentsCreator.GetLandaNexFssDocument(contentStream, new LandaNexInputProperties());
            }

            // The registration number comes from the report object itself, not from the parsed
            // content. INN and OGRN come from the parsed document.
            var regNumberWarning =
                this.GetAssertWarningMessage("Регистрационные номера страхователя", report.GetActualRegNumber(), this.certificateHelper.FindFssRegNumber(x509Certificate));
            var innWarning =
                this.GetAssertWarningMessage("ИНН организации", kelDocument.Inn, this.certificateHelper.FindInn(x509Certificate));
            var ogrnWarning =
                this.GetAssertWarningMessage("ОГРН организации", kelDocument.Ogrn, this.certificateHelper.FindOgrnLegalEntity(x509Certificate));

            // Warnings are added in the order registration number, INN, OGRN, and the messages
            // keep that order.
            var warnings = new List<string>();
            if (regNumberWarning != null)
            {
                warnings.Add(regNumberWarning);
            }

            if (innWarning != null)
            {
                warnings.Add(innWarning);
            }

            if (ogrnWarning != null)
            {
                warnings.Add(ogrnWarning);
            }

            // WarningCount equals the number of mismatches, from 0 to 3, and matches the message
            // count in the group below.
            var result = new CheckFssKopfProtocol
                {
                    Statistics = new CheckFssProtocolStatistics
                        {
                            ErrorCount = 0, WarningCount = warnings.Count, FatalCount = 0
                        }
                };

            var messageGroups = new List<MessageGroup>();

            // When there are no warnings, MessageGroups ends up as an empty array rather than
            // null.
            if (warnings.Count > 0)
            {
                messageGroups.Add(
                    new MessageGroup
                        {
                            Level = ErrorLevel.Warning.ToString(),
                            Messages = warnings.Select(warning => new Message
                                {
                                    Level = ErrorLevel.Warning.ToString(),
                                    Path = null,
                                    XPath = null,
                                    Text = warning
                                }).ToArray()
                        });
            }

            result.MessageGroups = messageGroups.ToArray();
            return result;
        }

        /// <summary>
        /// Returns null when the values agree or either one is missing; otherwise it returns a text
        /// naming the parameter and both values.
        /// </summary>
        private string GetAssertWarningMessage(string paramName, string reportValue, string certValue)
        {
            if (this.AssertValues(reportValue, certValue))
            {
                return null;
            }

            return $"{paramName} в отчете ({reportValue.ToUIFriendly()}) и в сертификате ({certValue.ToUIFriendly()}) не совпадают";
        }

        private bool AssertValues(string reportValue, string certValue)
        {
            // A missing value on either side counts as a match. Report INN "123" with no INN in
            // the certificate gives no warning; "123" against "456" gives one. The comparison is
            // exact and case-sensitive.
            return string.IsNullOrEmpty(reportValue) || string.IsNullOrEmpty(certValue) || reportValue == certValue;
        }

        private readonly ICertificateHelper certificateHelper;
        private readonly IKELiteDocumentsCreator landaNexDocumentsCreator;
    }
}
