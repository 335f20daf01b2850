/*
 * Maps a validation protocol XML document rooted at ValidationProtocol onto objects. The
 * statistics hold fatal, error and warning counts, and the message groups are keyed by a Level
 * attribute, each holding messages with XPath, UIPath and text. CheckFssKopfProtocolSerializer
 * binds the generic document serializer to this root type, and GetItems picks one group's messages
 * by level.
 */
using System.Linq;
using System.Xml.Serialization;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckFss.Data
{
    public class CheckFssKopfProtocolSerializer : DocumentSerializer<CheckFssKopfProtocol>
    {
        public CheckFssKopfProtocolSerializer()
            : base((ILog)null)
        {
        }
    }

    [XmlRoot("ValidationProtocol")]
    public class CheckFssKopfProtocol
    {
        /// <summary>
        /// Matches the group whose Level string equals errorLevel.ToString() exactly, using
        /// ordinal, case-sensitive string equality. A missing MessageGroups array or no matching
        /// group yields an empty array. With duplicate levels, the first group wins.
        /// </summary>
        public Message[] GetItems(ErrorLevel errorLevel)
        {
            var item = (MessageGroups ?? new MessageGroup[0]).FirstOrDefault(x => x.Level == errorLevel.ToString());
            if(item == null)
                return new Message[0];
            return item.Messages;
        }

        [XmlElement("Statistics")]
        public CheckFssProtocolStatistics Statistics { get; set; }

        [XmlElement("MessageGroup")]
        public MessageGroup[] MessageGroups { get; set; }
    }

    public class CheckFssProtocolStatistics
    {
        [XmlElement("Fatals")]
        public int FatalCount { get; set; }

        [XmlElement("Errors")]
        public int ErrorCount { get; set; }

        [XmlElement("Warnings")]
        public int WarningCount { get; set; }
    }

    public class MessageGroup
    {
        [XmlAttribute("Level")]
        public string Level { get; set; }

        [XmlElement("Message")]
        public Message[] Messages { get; set; }
    }

    [XmlRoot("Message")]
    public class Message
    {
        [XmlAttribute("Level")]
        public string Level { get; set; }

        [XmlElement("XPath")]
        public string XPath { get; set; }

        [XmlElement("UIPath")]
        public string Path { get; set; }

        [XmlElement("Text")]
        public string Text { get; set; }
    }
}
