/*
 * Maps the description document sent with a report: send time, the organization's registration
 * number, and the id and file name of each bunch and attachment. The constructor that takes a
 * circulation fills all of these from it. The internal serializer pairs the class with its schema
 * file.
 */
#region
using System;
using System.Linq;
using System.Xml.Serialization;
using JetBrains.Annotations;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
#endregion

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    internal class PFRReportDescriptionSerializer : PfrReportDocumentSerializer<PFRReportDescription>
    {
        public PFRReportDescriptionSerializer() : base("reportDescription", "PFRReportDescription.xsd", null)
        {
        }
    }

    [XmlRoot("описаниеСведений")]
    public class PFRReportDescription
    {
        /// <summary>
        /// Leaves every value unset so the object can be filled from XML.
        /// </summary>
        public PFRReportDescription()
        {
        }

        /// <summary>
        /// Takes the registration number as stored on the circulation; for a PFRReportDC that is
        /// the value copied from its last added bunch.
        /// </summary>
        public PFRReportDescription([NotNull] IPFRReportDC dc, DateTime sendDateTime)
        {
            OrganizationRegistrationNumber = dc.PfrRegistrationNumber;
            this.sendDateTime = sendDateTime;
            BunchDescriptions = GetBunchDescriptions(dc);
            AttachmentDescriptions = FindAttachmentsDescriptions(dc);
        }

        [XmlIgnore]
        public DateTime SendDateTime
        {
            get => sendDateTime;
            set => sendDateTime = value;
        }

        [UsedImplicitly, XmlElement("датаВремяОтправки")]
        public string SendDateTimeString
        {
            // Written and read in the same DateTimeFormats.PFRFormat, so values round-trip through
            // the XML text.
            get => DateTimeFormats.ToString(sendDateTime, DateTimeFormats.PFRFormat);
            set => sendDateTime = DateTimeFormats.FromString(value, DateTimeFormats.PFRFormat);
        }

        [UsedImplicitly, XmlElement("регистрационныйНомерОрганизации")]
        public string OrganizationRegistrationNumber { get; set; }

        [UsedImplicitly, XmlArray("описаниеПачек"), XmlArrayItem("пачка")]
        public NamedDocument[] BunchDescriptions { get; set; }

        [UsedImplicitly, XmlArray("описаниеПриложений"), XmlArrayItem("приложение")]
        public NamedDocument[] AttachmentDescriptions { get; set; }

        [NotNull]
        private static NamedDocument[] GetBunchDescriptions([NotNull] IPFRReportDC dc)
        {
            // Always returns an array, which is empty when the circulation has no bunches.
            return dc.GetBunches().Select(pfrBunch => new NamedDocument(pfrBunch.Id, pfrBunch.FileName)).ToArray();
        }

        /// <summary>
        /// Returns null instead of an empty array when there are no attachments, so these XmlArray
        /// attributes write no attachments element.
        /// </summary>
        [CanBeNull]
        private static NamedDocument[] FindAttachmentsDescriptions([NotNull] IPFRReportDC pfrReportDC)
        {
            var attachments = pfrReportDC
                              .GetAttachments()
                              .Select(attachment => new NamedDocument(attachment.Id, attachment.FileName))
                              .ToArray();
            return attachments.Length == 0
                       ? null
                       : attachments;
        }

        private DateTime sendDateTime;
    }
}
