// Stand-in for RoboContainer's RoboContainer.Infection.IgnoredPluggableAttribute: a class that autosearch skips.
using System;

namespace RoboContainer.Infection
{
    [AttributeUsage(AttributeTargets.Class)]
    public class IgnoredPluggableAttribute : Attribute
    {
    }
}
