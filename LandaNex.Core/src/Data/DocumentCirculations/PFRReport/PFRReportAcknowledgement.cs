/*
 * Maps the acknowledgement-of-receipt XML onto a class: receipt time, the organization's
 * registration number, and the bunches and attachments it confirms. The internal serializer pairs
 * this class with its schema file name.
 */
#region
using System;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Xml.Serialization;
using JetBrains.Annotations;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
#endregion

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    internal class PFRReportAcknowledgementSerializer : PfrReportDocumentSerializer<PFRReportAcknowledgement>
    {
        public PFRReportAcknowledgementSerializer() : base("reportAcknowledgement", "PFRReportAcknowledgement.xsd", null)
        {
        }
    }

    [UsedImplicitly, XmlRoot("подтверждениеПолучения")]
    public class PFRReportAcknowledgement
    {
        /// <summary>
        /// Kept out of the XML, so the string property below is the only one that carries this
        /// value.
        /// </summary>
        [UsedImplicitly, XmlIgnore]
        public DateTime ReceiptDateTime { get; set; }

        [UsedImplicitly, XmlElement("датаВремяПолучения")]
        public string ReceiptDateTimeString
        {
            // Writes in DateTimeFormats.PFRFormat but reads with SoapDateTime.Parse, which expects
            // XSD dateTime text.
            get => DateTimeFormats.ToString(ReceiptDateTime, DateTimeFormats.PFRFormat);
            set => ReceiptDateTime = SoapDateTime.Parse(value);
        }

        [UsedImplicitly, XmlElement("регистрационныйНомерОрганизации")]
        public string OrganizationRegistrationNumber { get; set; }

        [UsedImplicitly, XmlArray("описаниеПачек"), XmlArrayItem("пачка")]
        public NamedDocument[] Bunches { get; set; }

        [UsedImplicitly, XmlArray("описаниеПриложений"), XmlArrayItem("приложение")]
        public NamedDocument[] Attachments { get; set; }
    }
}
