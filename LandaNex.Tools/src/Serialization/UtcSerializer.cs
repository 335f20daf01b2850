/*
 * Converts DateTime to and from text in the invariant "u" format; parsing adjusts the result to
 * UTC.
 */
using System;
using System.Globalization;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Serialization
{
    public class UtcSerializer : ISerializable<DateTime>
    {
        public string Serialize(DateTime obj)
        {
            return obj.ToString("u");
        }

        public DateTime Deserialize(string s)
        {
            return DateTime.Parse(s, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AdjustToUniversal);
        }
    }
}
