/*
 * Maps XML period codes to enum members. The codes 03, 06, 09 and 12 are the months covered by
 * Quarter, HalfYear, NineMonths and Year. Absent is the zero default.
 */
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss.Parser
{
    [XmlType(AnonymousType = true)]
    public enum QUART_NUM
    {
        /// <remarks />
        [XmlEnum(null)]
        Absent,

        /// <remarks />
        [XmlEnum("03")]
        Quarter,

        /// <remarks />
        [XmlEnum("06")]
        HalfYear,

        /// <remarks />
        [XmlEnum("09")]
        NineMonths,

        /// <remarks />
        [XmlEnum("12")]
        Year,
    }
}
