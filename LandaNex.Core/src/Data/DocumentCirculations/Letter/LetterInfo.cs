/*
 * XML form of letter information, paired with its serializer class. Under the letterInfo root,
 * contact, organization id and subject are plain elements and replyTo holds an optional
 * circulation id. Each attachment is written as its own element carrying an id and a file name.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools;
using System;
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter
{
    public class LetterInfoSerializer : DocumentSerializer<LetterInfo>
    {
        public LetterInfoSerializer()
            : base(null)
        {
        }
    }

    [XmlRoot("letterInfo")]
    public class LetterInfo
    {
        [XmlElement("contact", IsNullable = false)]
        [NotNull]
        public string Contact { get; set; }

        [XmlElement("organizationId", IsNullable = false)]
        [NotNull]
        public string OrganizationId { get; set; }

        [XmlElement("subject", IsNullable = false)]
        [NotNull]
        public string Subject { get; set; }

        [XmlElement("replyTo", IsNullable = true)]
        [CanBeNull]
        public Guid? ReplyToDCId { get; set; }

        /// <summary>
        /// With XmlElement on an array there is no wrapping element, so two attachments become two
        /// sibling attachment elements directly under the root.
        /// </summary>
        [XmlElement("attachment", IsNullable = true)]
        [CanBeNull]
        public AttachmentInfo[] Attachments { get; set; }
    }

    [XmlType("attachment")]
    public class AttachmentInfo
    {
        [XmlElement("id", IsNullable = false)]
        public Guid Id { get; set; }

        [XmlElement("filename", IsNullable = false)]
        [NotNull]
        public string FileName { get; set; }
    }
}
