using System;

namespace TelnoVik.GARLENOR
{
    /// <summary>
    /// Marker attribute with no members: the marked value is never null. Carries no behaviour of its own.
    /// </summary>
    public class NotNullAttribute : Attribute
    {
    }
}
