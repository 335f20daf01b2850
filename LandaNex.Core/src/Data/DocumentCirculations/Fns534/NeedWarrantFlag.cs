/*
 * Obsolete values for XML serialization. Each XmlEnum name equals its member name, so
 * XmlSerializer reads and writes them exactly as Yes, No and UserDecides.
 */
using System;
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534
{
    /// <summary>
    /// Содержит описание тега NEED_WARRANT
    /// </summary>
    [Obsolete("Use TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.NeedWarrantFlag")]
    public enum NeedWarrantFlag
    {
        [XmlEnum("Yes")]
        Yes,
        [XmlEnum("No")]
        No,
        [XmlEnum("UserDecides")]
        UserDecides
    }
}
