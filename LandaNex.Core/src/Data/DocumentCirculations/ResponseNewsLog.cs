/*
 * Defines the XML response to a news-log request: a flag saying whether more news remain and an
 * array of events. Each event carries ids, a time, an approximate size, a transaction name, a DC
 * type and a ControlOrgCode. Both classes compare field by field; the response compares its events
 * through EnumerableEqualityComparer. A DocumentSerializer subclass reads and writes the response.
 */
using System;
using System.Xml.Serialization;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    [XmlRoot("Response", Namespace = "")]
    public class ResponseNewsLog : IEquatable<ResponseNewsLog>
    {
        public bool Equals(ResponseNewsLog other)
        {
            if(other == null)
                return false;
            return Equals(NoNewsRemained, other.NoNewsRemained) && EnumerableEqualityComparer.AreEqual(DCEvents, other.DCEvents);
        }

        public override bool Equals(object obj)
        {
            if(ReferenceEquals(this, obj))
                return true;
            return Equals(obj as ResponseNewsLog);
        }

        public override int GetHashCode()
        {
            var result = NoNewsRemained.GetHashCode();
            // The hash walks the events in order, so the same events in a different order usually
            // hash differently.
            foreach(var dcEvent in DCEvents)
                result = 29 * result + dcEvent.GetHashCode();
            return result;
        }

        [XmlElement("NoNewsRemained")]
        public bool NoNewsRemained { get; set; }

        /// <summary>
        /// XmlArray places the events under a DcEvents wrapper element, with each item written as
        /// DCEvent.
        /// </summary>
        [XmlArray("DcEvents", IsNullable = false)]
        [XmlArrayItem("DCEvent", IsNullable = false, Type = typeof(ResponseNewsLogDCEvent))]
        public ResponseNewsLogDCEvent[] DCEvents { get; set; }
    }

    public class ResponseNewsLogSerializer : DocumentSerializer<ResponseNewsLog>
    {
        public ResponseNewsLogSerializer(ILog log = null)
            : base(log)
        {
        }
    }

    /// <summary>
    /// This root name applies only when an event is serialized on its own. Inside the response, the
    /// XmlArrayItem name is used.
    /// </summary>
    [XmlRoot("DCEvent")]
    public class ResponseNewsLogDCEvent : IEquatable<ResponseNewsLogDCEvent>
    {
        public bool Equals(ResponseNewsLogDCEvent other)
        {
            if(other == null)
                return false;
            // The Guid, DateTime and uint fields go through object.Equals, so they are boxed and
            // compared by value; the strings compare by content.
            return Equals(Id, other.Id) &&
                   Equals(DCId, other.DCId) &&
                   Equals(UTCDateTime, other.UTCDateTime) &&
                   Equals(ApproximatePackageSize, other.ApproximatePackageSize) &&
                   Equals(TransactionTypeName, other.TransactionTypeName) &&
                   Equals(DCType, other.DCType) &&
                   Equals(ControlOrgCode, other.ControlOrgCode);
        }

        public override bool Equals(object obj)
        {
            if(ReferenceEquals(this, obj))
                return true;
            return Equals(obj as ResponseNewsLogDCEvent);
        }

        public override int GetHashCode()
        {
            var result = Id.GetHashCode();
            result = 29 * result + DCId.GetHashCode();
            result = 29 * result + UTCDateTime.GetHashCode();
            result = 29 * result + ApproximatePackageSize.GetHashCode();
            result = 29 * result + TransactionTypeName.GetHashCode();
            // DCType and ControlOrgCode are marked IsNullable in the XML and may be null, in which
            // case they add 0 to the hash.
            result = 29 * result + (DCType != null ? DCType.GetHashCode() : 0);
            result = 29 * result + (ControlOrgCode != null ? ControlOrgCode.GetHashCode() : 0);
            return result;
        }

        [XmlElement("Id", IsNullable = false)]
        public Guid Id { get; set; }

        [XmlElement("DcId")]
        public Guid DCId { get; set; }

        [XmlElement("UtcDateTime")]
        public DateTime UTCDateTime { get; set; }

        [XmlElement("ApproximatePackageSize")]
        public uint ApproximatePackageSize { get; set; }

        [XmlElement("TransactionTypeName", IsNullable = false)]
        public string TransactionTypeName { get; set; }

        /// <summary>
        /// With IsNullable true, XmlSerializer writes a null value as an element marked xsi:nil
        /// instead of leaving it out.
        /// </summary>
        [XmlElement("DcType", IsNullable = true)]
        public string DCType { get; set; }

        [XmlElement("ControlOrgCode", IsNullable = true)]
        public string ControlOrgCode { get; set; }
    }
}
