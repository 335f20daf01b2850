using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes
{
    /// <summary>
    /// Marks a member (mostly a parameterless constructor) that exists only for NHibernate to create and fill
    /// entities; the program's own code does not call it. A marker only: it enforces nothing.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class OnlyForNHibernateAttribute : Attribute
    {
    }
}
