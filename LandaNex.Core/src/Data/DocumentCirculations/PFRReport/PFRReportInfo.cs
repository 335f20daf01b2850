/*
 * XML-serializable summary of a report circulation, built by Create from the circulation's
 * registration data, reporting period, bunches and attachments. Each bunch and each attachment
 * becomes one BunchDescription or ReportAttachmentDescription; the parameterless constructor
 * serves XmlSerializer.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    [XmlRoot(ElementName = "Info")]
    public class PFRReportInfo
    {
        [UsedImplicitly]
        public PFRReportInfo()
        {
        }

        public static PFRReportInfo Create([NotNull] IPFRReportDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException("dc");

            var accountingPeriodString = GetAccountingPeriod(dc.ReportingPeriod);

            var allFormsDescriptions = GetBunchDescriptions(dc);
            var allAttachmentsDescriptions = GetAttachmentsDescriptions(dc);
            // BunchesDescriptions and AllBunchesDescriptions receive the same array instance, so a
            // change to an element made through one is visible through the other.
            return new PFRReportInfo
                {
                    PfrCode = dc.PfrInspection.SubjectId,
                    RegNumber = dc.PfrRegistrationNumber,
                    AccountingPeriod = accountingPeriodString,
                    FormType = dc.FormType,
                    CorrectionType = dc.CorrectionType,
                    BunchesDescriptions = allFormsDescriptions,
                    AllBunchesDescriptions = allFormsDescriptions,
                    ReportAttachmentsDescriptions = allAttachmentsDescriptions
                };
        }

        [UsedImplicitly]
        [XmlElement("PfrCode")]
        public string PfrCode { get; set; }

        [XmlElement("RegNumber")]
        public string RegNumber { get; set; }

        [UsedImplicitly]
        [XmlElement("AccountingPeriod")]
        public string AccountingPeriod { get; set; }

        [UsedImplicitly]
        [XmlElement("FormType")]
        public string FormType { get; set; }

        [UsedImplicitly]
        [XmlElement("CorrectionType")]
        public string CorrectionType { get; set; }

        [UsedImplicitly]
        [XmlArray("BunchesDescriptions")]
        [XmlArrayItem("BunchDescription")]
        public BunchDescription[] BunchesDescriptions { get; set; }

        [UsedImplicitly]
        [XmlArray("AllBunchesDescriptions")]
        [XmlArrayItem("BunchDescription")]
        public BunchDescription[] AllBunchesDescriptions { get; set; }

        [UsedImplicitly]
        [XmlArray("ReportAttachmentsDescriptions")]
        [XmlArrayItem("ReportAttachmentDescription")]
        public ReportAttachmentDescription[] ReportAttachmentsDescriptions { get; set; }

        /// <summary>
        /// A null period gives an empty string; otherwise both bounds are formatted as dd.MM.yyyy
        /// and joined by a hyphen, giving ten characters, a hyphen, then ten more.
        /// </summary>
        private static string GetAccountingPeriod(LandaNexDatePeriod datePeriod)
        {
            if (datePeriod == null)
                return string.Empty;
            return GetFormattedDateTime(datePeriod.Begin) + "-" + GetFormattedDateTime(datePeriod.End);
        }

        private static string GetFormattedDateTime(DateTime dateTime)
        {
            // The dots in this custom format are literal characters, so the separator does not
            // vary with the current culture.
            return dateTime.ToString("dd.MM.yyyy") ?? "";
        }

        [NotNull]
        private static BunchDescription[] GetBunchDescriptions(IPFRReportDC dc)
        {
            // Produces one description per bunch, in the order GetBunches yields them; a
            // circulation with no bunches gives an empty array rather than null.
            return dc.GetBunches()
                .Select(pfrBunch => new BunchDescription(pfrBunch))
                .ToArray();
        }

        [CanBeNull]
        private static ReportAttachmentDescription[] GetAttachmentsDescriptions(IPFRReportDC dc)
        {
            var descriptions = dc.GetAttachments()
                .Select(attachment => new ReportAttachmentDescription(attachment))
                .ToArray();
            // An empty list becomes null, so XmlSerializer omits the ReportAttachmentsDescriptions
            // element instead of writing an empty one.
            return descriptions.Length == 0 ? null : descriptions;
        }
    }
}
