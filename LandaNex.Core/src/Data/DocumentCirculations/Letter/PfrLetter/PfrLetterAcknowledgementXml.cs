/*
 * XML form of an acknowledgement of receipt for a letter, paired with its serializer class. It
 * holds the letter id, the receive time, the letter body and the list of attachments.
 */
using System;
using System.Xml.Serialization;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter
{
    public class PfrLetterAcknowledgementSerializer : DocumentSerializer<PfrLetterAcknowledgement>
    {
        public PfrLetterAcknowledgementSerializer()
            : base(null)
        {
        }
    }

    [XmlRoot("подтверждениеПолучения")]
    public class PfrLetterAcknowledgement
    {
        [XmlElement("идентификаторПисьма")]
        public string Id { get; set; }

        [XmlElement("датаВремяПолучения")]
        public DateTime ReceiveDateTime { get; set; }

        [XmlElement("телоПисьма")]
        public PfrLetterBody Body { get; set; }

        /// <summary>
        /// XmlArray with XmlArrayItem wraps the items, so all attachments sit inside one list
        /// element, each as its own item element.
        /// </summary>
        [XmlArray("списокПриложений")]
        [XmlArrayItem("приложение")]
        public PfrLetterAttachment[] Attachments { get; set; }
    }
}
