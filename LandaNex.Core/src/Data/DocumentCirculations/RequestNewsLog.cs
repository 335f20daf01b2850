/*
 * Defines the XML request for a news log: a UTC time window and a cap on how many news items the
 * response may hold, plus a DocumentSerializer subclass for it. Equality and hashing use all three
 * values.
 */
using System;
using System.Xml.Serialization;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    [XmlRoot(ElementName = "Request")]
    public class RequestNewsLog : IEquatable<RequestNewsLog>
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor and then fills the properties through
        /// their setters.
        /// </summary>
        public RequestNewsLog()
        {
        }

        public RequestNewsLog(DateTime notLessThanUTCDateTime, DateTime notGreaterThanUTCDateTime, uint maxNumberOfNewsInResponse)
        {
            NotLessThanUTCDateTime = notLessThanUTCDateTime;
            NotGreaterThanUTCDateTime = notGreaterThanUTCDateTime;
            MaxNumberOfNewsInResponse = maxNumberOfNewsInResponse;
        }

        public bool Equals(RequestNewsLog other)
        {
            // Null is unequal. Equals(object) reaches this method through "as", so an object of
            // another type also arrives as null and compares false.
            if(other == null)
                return false;
            return Equals(NotLessThanUTCDateTime, other.NotLessThanUTCDateTime) &&
                   Equals(NotGreaterThanUTCDateTime, other.NotGreaterThanUTCDateTime) &&
                   Equals(MaxNumberOfNewsInResponse, other.MaxNumberOfNewsInResponse);
        }

        public override bool Equals(object obj)
        {
            if(ReferenceEquals(this, obj))
                return true;
            return Equals(obj as RequestNewsLog);
        }

        public override int GetHashCode()
        {
            var result = NotLessThanUTCDateTime.GetHashCode();
            // Hashes are combined in order, so swapping the two bounds usually changes the result.
            result = 29 * result + NotGreaterThanUTCDateTime.GetHashCode();
            result = 29 * result + MaxNumberOfNewsInResponse.GetHashCode();
            return result;
        }

        /// <summary>
        /// The XML element names use "Utc" while the property names use "UTC".
        /// </summary>
        [XmlElement(ElementName = "NotLessThanUtcDateTime")]
        public DateTime NotLessThanUTCDateTime { get; set; }

        [XmlElement(ElementName = "NotGreaterThanUtcDateTime")]
        public DateTime NotGreaterThanUTCDateTime { get; set; }

        [XmlElement(ElementName = "MaxNumberOfNewsInResponse")]
        public uint MaxNumberOfNewsInResponse { get; set; }
    }

    public class RequestNewsLogSerializer : DocumentSerializer<RequestNewsLog>
    {
        public RequestNewsLogSerializer(ILog log = null)
            : base(log)
        {
        }
    }
}
