/*
 * Produces a single stylesheet parameter: an HTML stamp text built from the document's inspection
 * signature certificate. The text names the certificate's organization and person, the document's
 * creation time converted to Moscow time, and the certificate serial number. When the document has
 * no inspection certificate the parameter is present but empty.
 */
using System;
using System.Collections.Generic;
using System.Text;

using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Helpers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Ion
{
    public class FnsIonResponseDocumentXsltParamsExtractor : IFnsIonResponseDocumentXsltParamsExtractor
    {
        private readonly ICertificateHelper certificateHelper;

        private const string XsltParamInspectionCertificateStampText = "InspectionCertificateStampText";

        /// <summary>
        /// The lines are joined with an HTML break instead of a newline character.
        /// </summary>
        private const string NewLine = "<br/>";

        /// <summary>
        /// This is a Windows time zone ID. ConvertTimeBySystemTimeZoneId throws
        /// TimeZoneNotFoundException when the system cannot resolve it.
        /// </summary>
        private const string TimeZoneID = "Russian Standard Time";

        public FnsIonResponseDocumentXsltParamsExtractor([NotNull] ICertificateHelper certificateHelper)
        {
            this.certificateHelper = certificateHelper ?? throw new ArgumentNullException(nameof(certificateHelper));
        }

        public Dictionary<string, object> GetParams(IFnsIonResponseDocument document)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            return new Dictionary<string, object>
            {
                {XsltParamInspectionCertificateStampText, GetInspectionCertificateStampText(document)}
            };
        }

        private string GetInspectionCertificateStampText(IDocument document)
        {
            var inspectionCertificate = document?.FindSignatureCertificate(Transport.Format4Constants.SignatureTypes.Inspection);
            // Returning an empty string instead of null keeps the key present in GetParams with an
            // empty value.
            if (inspectionCertificate == null)
                return string.Empty;

            var sb = new StringBuilder();
            // Each of the three lines ends with the break, including the last one.
            sb.Append("Данный документ заверен ЭП следующих субъектов:").Append(NewLine);
            sb.Append(certificateHelper.FindOrgName(inspectionCertificate) + " (" + certificateHelper.FindFIO(inspectionCertificate) + ")").Append(NewLine);
            sb.Append($"{GetTransactionDateTimeInMsk(document)} (MSK), Серийный номер сертификата: " + inspectionCertificate.SerialNumber).Append(NewLine);
            return sb.ToString();
        }

        private static string GetTransactionDateTimeInMsk(IDocument document)
        {
            var mskTime =
                TimeZoneInfo.ConvertTimeBySystemTimeZoneId(
                    DateTime.SpecifyKind(document.CreateTime, DateTimeKind.Utc),
                    TimeZoneID);
            // The result is a year.month.day date followed by a 24-hour time with seconds.
            return mskTime.ToString("yyyy.MM.dd HH:mm:ss");
        }
    }
}
