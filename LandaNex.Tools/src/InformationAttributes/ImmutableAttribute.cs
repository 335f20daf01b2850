using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes
{
    /// <summary>
    /// Marks a type whose instances do not change after construction. A marker only: it enforces nothing.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class ImmutableAttribute : Attribute
    {
    }
}
