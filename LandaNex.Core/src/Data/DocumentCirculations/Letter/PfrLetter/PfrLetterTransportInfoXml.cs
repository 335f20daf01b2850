/*
 * XML form of transport information for a letter, paired with its serializer class. The send time
 * is held as a DateTime and written through a string property in a fixed pattern. The receiver
 * certificate is written as base64 text.
 */
using System;
using System.Xml.Serialization;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter
{
    public class PfrLetterTransportInfoSerializer : DocumentSerializer<PfrLetterTransportInfo>
    {
        public PfrLetterTransportInfoSerializer()
            : base(null)
        {
        }
    }

    [XmlRoot("транспортнаяИнформация")]
    public class PfrLetterTransportInfo
    {
        [XmlIgnore]
        public DateTime SendDateTime { get; set; }

        /// <summary>
        /// Must be unused. Only for XML serialization.
        /// </summary>
        [UsedImplicitly]
        [XmlElement("датаВремяОтправки")]
        public string SendDateTimeString
        {
            // The pattern has no fractional seconds and no offset, so milliseconds are dropped and
            // no time zone is recorded when the value is written and read back.
            get { return DateTimeFormats.ToString(SendDateTime, "yyyy-MM-ddTHH:mm:ss"); }
            set { SendDateTime = DateTimeFormats.FromString(value, "yyyy-MM-ddTHH:mm:ss"); }
        }

        [XmlElement(DataType = "base64Binary", ElementName = "сертификатПолучателя")]
        public byte[] ReceiverCertificateData { get; set; }
    }
}
